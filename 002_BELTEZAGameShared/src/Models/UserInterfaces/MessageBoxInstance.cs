using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Message;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// A message box: the header and the message are typed out as spans in the regions of the
    /// type's header and message elements. Confirm shows all the text, and once all is shown
    /// closes the box, which lets the command's script go on. When the type collates messages,
    /// the box stays open for the next message command of the same kind and interface, which
    /// then shows its text in it.
    /// </summary>
    public class MessageBoxInstance : UserInterfaceInstance, IMessageBoxInstance
    {
        #region Fields

        private MessageCommand nextMessageCommand;

        private Point2D offset;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the command whose text is shown; it waits until the box clears its
        /// <see cref="MessageCommand.MessageInstance"/>.
        /// </summary>
        public MessageCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the spans of the header.
        /// </summary>
        public IReadOnlyList<IMessageSpan> HeaderSpans { get; set; } = [];

        /// <summary>
        /// Gets whether all the text is shown.
        /// </summary>
        public bool IsFinished => HeaderSpans.All(i => i.IsFinishedDisplaying) && MessageSpans.All(i => i.IsFinishedDisplaying);

        /// <summary>
        /// Gets or sets the message box type of the definition.
        /// </summary>
        public MessageBoxType MessageBoxType { get; set; }

        /// <summary>
        /// Gets or sets the spans of the message.
        /// </summary>
        public IReadOnlyList<IMessageSpan> MessageSpans { get; set; } = [];

        #endregion

        #region Methods

        /// <summary>
        /// Shows the rest of the text at once.
        /// </summary>
        public void DisplayAll()
        {
            foreach (var span in HeaderSpans.Concat(MessageSpans))
            {
                span.IsDisplayingAll = true;
            }
        }

        /// <summary>
        /// Loads the definition the command names, moved by the command's offset in pixels, and
        /// shows the text in it. A message collated with the prior command's is shown in the prior
        /// command's box instead, where it stands, and this instance, which the command then does
        /// not register, stays empty.
        /// </summary>
        public void Load(MessageCommand command, MessageCommand priorMessageCommand, MessageCommand nextMessageCommand,
            string header, string body, CharacterModel portraitModel = null)
        {
            var definition = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(command.UserInterfaceID);

            MessageBoxType = definition?.UserInterfaceType as MessageBoxType ?? new MessageBoxType();

            if (IsCollating(command, priorMessageCommand))
            {
                var registeredUserInterfaces = GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces;
                var priorBox = registeredUserInterfaces.OfType<MessageBoxInstance>().LastOrDefault(i => i.Command == priorMessageCommand);

                if (priorBox != null)
                {
                    priorBox.Show(command, nextMessageCommand, header, body, portraitModel);
                    return;
                }
            }

            Load(definition, command);

            offset = command.Offset;
            for (var i = 0; i < Control.Controls.Count; i++)
            {
                Control.Controls[i].X += offset.X;
                Control.Controls[i].Y += offset.Y;

                if (Control.Controls[i] is ICallbackControl callbackControl)
                {
                    if (callbackControl.CallbackIdentifier == nameof(MessageBoxType.HeaderElementID))
                        callbackControl.RenderCallback = () => RenderSpans(HeaderSpans);
                    else if (callbackControl.CallbackIdentifier == nameof(MessageBoxType.MessageElementID))
                        callbackControl.RenderCallback = () => RenderSpans(MessageSpans);
                }
            }

            Show(command, nextMessageCommand, header, body, portraitModel);
        }

        /// <summary>
        /// Types the text on, shows the prompt once all of it is shown, and closes the box by
        /// itself when the text asks to continue.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            UpdateSpans(HeaderSpans, interval, total);
            UpdateSpans(MessageSpans, interval, total);

            UpdatePrompt();

            if (IsFinished && MessageSpans.Any(i => i.IsContinuing))
                Close();
        }

        /// <summary>
        /// Confirm shows all the text, or closes the box once all is shown.
        /// </summary>
        public override void UpdateInteractions(TimeSpan interval, TimeSpan total)
        {
            if (!GameAgent.Input.IsInputtingConfirm)
                return;

            GameAgent.Input.RegisterInputCooldown(IInputAgent.ConfirmGameCommand);

            if (IsFinished)
                Close();
            else
                DisplayAll();
        }

        private static void RenderSpans(IReadOnlyList<IMessageSpan> spans)
        {
            for (var i = 0; i < spans.Count; i++)
            {
                spans[i].Render();
            }
        }

        /// <summary>
        /// Spans type in order: a span starts once the one before it is shown.
        /// </summary>
        private static void UpdateSpans(IReadOnlyList<IMessageSpan> spans, TimeSpan interval, TimeSpan total)
        {
            for (var i = 0; i < spans.Count; i++)
            {
                spans[i].Update(interval, total);

                if (!spans[i].IsFinishedDisplaying)
                    break;
            }
        }

        /// <summary>
        /// Lets the command's script go on (ending the command's input block), and unregisters
        /// the box unless the next command is collated into it.
        /// </summary>
        private void Close()
        {
            if (!IsCollating(nextMessageCommand, Command))
                GameAgent.SceneEngine.Current.UserInterfaceController.Unregister(this);

            if (Command.IsBlockingInput)
                GameAgent.Input.UnregisterInputBlock(Command);

            Command.MessageInstance = null;
        }

        /// <summary>
        /// Builds the spans of the text in the region of the text element with the ID, moved by
        /// the box's offset; none when there is no such element or no text.
        /// </summary>
        private IReadOnlyList<IMessageSpan> GenerateSpans(Guid elementID, string text)
        {
            var element = Definition?.Elements.OfType<TextUserInterfaceElement>().LastOrDefault(i => i.ID == elementID);

            if (element == null || string.IsNullOrEmpty(text))
                return [];

            return GameAgent.SceneEngine.Current.MessageSpanBuilder.GenerateMessageSpans(
                this,
                element.Font,
                element.GetScreenRectangle(GameAgent.Graphics.Resolution).Translate(offset.X, offset.Y),
                element.WordWrap,
                element.CharacterSound,
                element.CharacterDelay,
                text);
        }

        /// <summary>
        /// Whether the command's message goes into the box of the other command: the type
        /// collates and both are commands of the same kind naming the same interface.
        /// </summary>
        private bool IsCollating(MessageCommand command, MessageCommand other)
        {
            return MessageBoxType.IsCollatingMessages
                && command != null
                && other != null
                && command.GetType() == other.GetType()
                && command.UserInterfaceID == other.UserInterfaceID;
        }

        private void Show(MessageCommand command, MessageCommand nextMessageCommand, string header, string body, CharacterModel portraitModel)
        {
            Command = command;
            this.nextMessageCommand = nextMessageCommand;
            IsBlockingInput = command.IsBlockingInput;
            UseLocalData(command.LocalDataSource);

            HeaderSpans = GenerateSpans(MessageBoxType.HeaderElementID, header);
            MessageSpans = GenerateSpans(MessageBoxType.MessageElementID, body);

            var portrait = FindControl(MessageBoxType.PictureElementID);

            if (portrait is ISpriteControl spriteControl)
            {
                spriteControl.Image.Source = portraitModel?.Name;
                spriteControl.Pattern = portraitModel?.GenerateSpritePattern();
            }
            else if (portrait is IPictureControl pictureControl)
            {
                pictureControl.Image.Source = portraitModel?.Name;
            }

            if (portrait != null)
                portrait.IsVisible = portraitModel != null;

            UpdatePrompt();
        }

        /// <summary>
        /// Shows the prompt element only once all the text is shown.
        /// </summary>
        private void UpdatePrompt()
        {
            var prompt = FindControl(MessageBoxType.PromptElementID);

            if (prompt != null)
                prompt.IsVisible = IsFinished;
        }

        #endregion
    }
}

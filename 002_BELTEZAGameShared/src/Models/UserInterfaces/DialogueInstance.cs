using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Message;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// The choices of a dialogue options command, listed in the first list element of the
    /// interface the command names (a plain list when it names none). The chosen option's index,
    /// or null for cancel, becomes the command's response.
    /// </summary>
    public class DialogueInstance : UserInterfaceInstance, IDialogueInstance
    {
        #region Properties

        /// <summary>
        /// Gets or sets the dialogue options command answered.
        /// </summary>
        public MessageCommand Command { get; set; }

        /// <summary>
        /// Gets whether the response has been given.
        /// </summary>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Gets whether cancel answers the dialogue. The shared dialogue options command declares
        /// its own flag, hiding the message command's.
        /// </summary>
        private bool IsCancelable => Command is DialogueOptionsCommand dialogueOptionsCommand ? dialogueOptionsCommand.IsCancelable : Command.IsCancelable;

        /// <summary>
        /// Gets the options; the shared dialogue options command declares its own list, as for
        /// <see cref="IsCancelable"/>.
        /// </summary>
        private IList<OptionCommandSet> Options => Command is DialogueOptionsCommand dialogueOptionsCommand ? dialogueOptionsCommand.Options : Command.Options;

        #endregion

        #region Methods

        /// <summary>
        /// Lists the options whose conditions hold, in a copy of the interface's first list
        /// element, and loads the interface with it; choosing an item answers with the index of
        /// its option.
        /// </summary>
        public void Load(MessageCommand command)
        {
            Command = command;
            IsBlockingInput = command.IsBlockingInput;
            UseLocalData(command.LocalDataSource);

            var definition = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(command.UserInterfaceID);
            var listElement = definition?.Elements.OfType<ListUserInterfaceElement>().FirstOrDefault();
            var optionsElement = (ListUserInterfaceElement)listElement?.Duplicate() ?? new ListUserInterfaceElement();
            var conditionParameter = (object)command.LocalDataSource ?? this;
            var responses = new List<int>();
            var items = new ObservableCollection<ListItem>();

            for (var i = 0; i < Options.Count; i++)
            {
                if (Options[i].Conditions.All(condition => condition?.Evaluate(conditionParameter) ?? false))
                {
                    responses.Add(i);
                    items.Add(new ListItem { Text = Options[i].Name });
                }
            }

            optionsElement.Items = items;

            var elements = new ObservableCollection<UserInterfaceElement>(definition?.Elements ?? []);

            if (listElement != null)
                elements[elements.IndexOf(listElement)] = optionsElement;
            else
                elements.Add(optionsElement);

            Load(new UserInterface
            {
                Elements = elements,
                ID = definition?.ID ?? UniqueID,
                UserInterfaceType = definition?.UserInterfaceType ?? new MenuType()
            }, command);

            if (FindControl(optionsElement.ID) is IBaseListControl optionsControl)
            {
                for (var i = 0; i < optionsControl.Items.Count; i++)
                {
                    var response = responses[i];

                    optionsControl.Items[i].SelectCallback = userInterface => Respond(response);
                }

                FocusStack.Clear();
                FocusStack.Push(optionsControl);
            }
        }

        /// <summary>
        /// Cancel answers null when the command allows cancelling; any other input goes to the
        /// options.
        /// </summary>
        public override void UpdateInteractions(TimeSpan interval, TimeSpan total)
        {
            if (IsCancelable && GameAgent.Input.IsInputtingCancel)
            {
                GameAgent.Input.RegisterInputCooldown(IInputAgent.CancelGameCommand);
                GameAgent.Audio.PlayCancel();
                Respond(null);
                return;
            }

            base.UpdateInteractions(interval, total);
        }

        /// <summary>
        /// Gives the response to the command, which then runs the option's commands (the
        /// cancelled ones for null), and closes the dialogue.
        /// </summary>
        private void Respond(int? response)
        {
            if (Command is DialogueOptionsCommand dialogueOptionsCommand)
            {
                dialogueOptionsCommand.Response = response;
                dialogueOptionsCommand.IsResponseRegistered = true;
            }
            else
            {
                Command.Response = response;
                Command.IsResponseRegistered = true;
            }

            IsFinished = true;
            GameAgent.SceneEngine.Current.UserInterfaceController.Unregister(this);
        }

        #endregion
    }
}

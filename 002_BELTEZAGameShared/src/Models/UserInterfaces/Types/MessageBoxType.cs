/*
 * Turns a user interface into the composite control for a message box. Generate first finds the
 * header and message elements by their stored IDs. It then generates one control per element, in
 * element order. Outside embedded mode, the header and message elements are not generated. Each
 * one becomes a callback placeholder that covers the same screen rectangle and carries an
 * identifying tag. In embedded mode every element is generated normally. The type also stores
 * picture and prompt element IDs, a pagination strategy and a collation flag.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    [JsonTypeRegistry(typeof(MessageBoxType), typeof(UserInterfaceType))]
    public class MessageBoxType : UserInterfaceType
    {
        private Guid headerElementID;
        private bool isCollatingMessages;
        private Guid messageElementID;
        private Guid pictureElementID;
        private Guid promptElementID;
        private TextPaginationStrategy textStrategy;


        public Guid HeaderElementID
        {
            get => headerElementID;
            set => UpdateProperty(ref headerElementID, value);
        }

        public bool IsCollatingMessages
        {
            get => isCollatingMessages;
            set => UpdateProperty(ref isCollatingMessages, value);
        }

        public Guid MessageElementID
        {
            get => messageElementID;
            set => UpdateProperty(ref messageElementID, value);
        }

        public Guid PictureElementID
        {
            get => pictureElementID;
            set => UpdateProperty(ref pictureElementID, value);
        }

        public Guid PromptElementID
        {
            get => promptElementID;
            set => UpdateProperty(ref promptElementID, value);
        }

        public TextPaginationStrategy TextStrategy
        {
            get => textStrategy;
            set => UpdateProperty(ref textStrategy, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => UserInterfaceTypeConstants.MessageBox;

        /// <summary>
        /// Sort order 1 places message boxes between overlays and dialogues.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override int SortOrder => UserInterfaceTypeConstants.MessageBoxSortOrder;

        public override ICompositeControl Generate(UserInterface userInterface)
        {
            var composite = GameAgent.Composer.CreateNew<ICompositeControl>();
            var controls = new List<IControl>();
            UserInterfaceElement headerElement = null, messageElement = null;

            // The first pass only resolves the IDs. When several elements match, the last one
            // wins.
            foreach (var element in userInterface.Elements)
            {
                // If the header and message IDs are equal, only headerElement is set, because the
                // else-if skips the message check.
                if (element.ID == HeaderElementID)
                    headerElement = element;
                else if (element.ID == MessageElementID)
                    messageElement = element;
            }

            // The second pass keeps userInterface.Elements order, so each placeholder takes its
            // element's position in the list.
            foreach (var element in userInterface.Elements)
            {
                // If no element matched the header ID, headerElement stays null and nothing is
                // replaced.
                if (headerElement != null && element == headerElement && GameAgent.IsEmbedded == false)
                {
                    var callback = GameAgent.Composer.CreateNew<ICallbackControl>();
                    var rectangle = headerElement.GetScreenRectangle(GameAgent.Graphics.Resolution);

                    callback.Height = rectangle.Height;
                    // This tag tells the header placeholder apart from the message placeholder,
                    // which is tagged "MessageElementID".
                    callback.CallbackIdentifier = "HeaderElementID";
                    callback.Width = rectangle.Width;
                    callback.X = rectangle.X;
                    callback.Y = rectangle.Y;
                    controls.Add(callback);
                }
                else if (messageElement != null && element == messageElement && GameAgent.IsEmbedded == false)
                {
                    var callback = GameAgent.Composer.CreateNew<ICallbackControl>();
                    var rectangle = messageElement.GetScreenRectangle(GameAgent.Graphics.Resolution);

                    callback.Height = rectangle.Height;
                    callback.CallbackIdentifier = "MessageElementID";
                    callback.Width = rectangle.Width;
                    callback.X = rectangle.X;
                    callback.Y = rectangle.Y;
                    controls.Add(callback);
                }
                else
                    controls.Add(element.Generate(GameAgent.Graphics.Resolution));
            }

            // The composite receives a newly built list on every call.
            composite.Controls = controls;

            return composite;
        }
    }
}

using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.UserInterface
{
    /// <summary>
    /// Pops the focus from the currently focused element.
    /// </summary>
    [JsonTypeRegistry(typeof(PopFocusCommand), typeof(Command))]
    public class PopFocusCommand : UserInterfaceCommand, IUserInterfaceCommand
    {
        #region Properties

        /// <summary>
        /// Gets the help topic from another assembly when a command-specific help topic is requested.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Pop Focus";

        /// <summary>
        /// Gets the name to display to users to identify this command to the end user.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Pop Focus";

        /// <summary>
        /// Gets the order used to sort the commands in their group during script editing.
        /// </summary>
        /// <value>The sort order.</value>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => PopFocusOrder;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Executes the command on the focusable parameter.
        /// </summary>
        /// <param name="parameter">The parameter used by this command.</param>
        public override void Execute(object parameter)
        {
            // Any parameter that is not IFocusable, including null, is silently ignored. This
            // means the command does nothing when it runs without a focusable context.
            if (parameter is IFocusable focusable)
            {
                // Only the element passed in is asked to give up focus. What gains focus next is
                // decided by that element's own PopFocus.
                focusable.PopFocus();
            }
        }

        #endregion Methods
    }
}

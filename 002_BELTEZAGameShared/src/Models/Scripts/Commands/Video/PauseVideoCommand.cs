using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Video
{
    /// <summary>
    /// Pauses a video playing in the background.
    /// </summary>
    [JsonTypeRegistry(typeof(PauseVideoCommand), typeof(Command))]
    public class PauseVideoCommand : VideoCommand, ISystemCommand
    {
        #region Fields

        /// <summary>
        /// Serialized with the command, so a script saved with this flag set keeps targeting every
        /// video rather than the single ID.
        /// </summary>
        private bool isAll;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether all videos should be paused.
        /// </summary>
        public bool IsAll { get => this.isAll; set => this.UpdateProperty(ref this.isAll, value); }

        /// <summary>
        /// Gets the help topic from another assembly when a command-specific help topic is requested.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Pause Video";

        /// <summary>
        /// Gets the name to display to users to identify this command to the end user.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Pause Video";

        /// <summary>
        /// Gets a value to sort the command if no other sort criteria is more important.
        /// </summary>
        /// <returns>The <see cref="int" /> sort value.</returns>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => PauseVideoOrder; // in the middle

        #endregion Properties

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter used by this command.</param>
        public override void Execute(object parameter)
        {
            // The agent is read once from the static accessor before the call.
            IVideoAgent agent = GameAgent.Video;
            // A null ID is how the agent is told to pause every video, so the ID expression is not
            // evaluated at all when IsAll is set. When the parameter is not an ILocalDataSource,
            // null is passed for the local variables and only the global variables are available
            // to the ID.
            agent.Pause(this.IsAll ? null : this.ID.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
        }

        #endregion Methods
    }
}

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Video
{
    /// <summary>
    /// Stops a video playing in the background.
    /// </summary>
    [JsonTypeRegistry(typeof(StopVideoCommand), typeof(Command))]
    public class StopVideoCommand : VideoCommand, ISystemCommand
    {
        #region Fields

        /// <summary>
        /// Serialized with the command. When it is true, the ID is ignored and the stop applies to
        /// every video.
        /// </summary>
        private bool isAll;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether all videos should be stopped.
        /// </summary>
        public bool IsAll { get => this.isAll; set => this.UpdateProperty(ref this.isAll, value); }

        /// <summary>
        /// Gets the help topic from another assembly when a command-specific help topic is requested.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Stop Video";

        /// <summary>
        /// Gets the name to display to users to identify this command to the end user.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Stop Video";

        /// <summary>
        /// Gets a value to sort the command if no other sort criteria is more important.
        /// </summary>
        /// <returns>The <see cref="int" /> sort value.</returns>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => StopVideoOrder; // last in group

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
            // A null argument asks the agent to stop every video, so the ID is evaluated only for
            // a single stop. When the parameter is not an ILocalDataSource, the ID resolves
            // against global variables only.
            agent.Stop(this.IsAll ? null : this.ID.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
        }

        #endregion Methods
    }
}

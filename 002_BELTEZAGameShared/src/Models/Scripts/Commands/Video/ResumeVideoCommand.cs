using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Video
{
    /// <summary>
    /// Resumes a video playing in the background.
    /// </summary>
    [JsonTypeRegistry(typeof(ResumeVideoCommand), typeof(Command))]
    public class ResumeVideoCommand : VideoCommand, ISystemCommand
    {
        #region Fields

        /// <summary>
        /// Serialized with the command. When it is true, the ID is ignored and every video is
        /// resumed.
        /// </summary>
        private bool isAll;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether all videos should be resumed.
        /// </summary>
        public bool IsAll { get => this.isAll; set => this.UpdateProperty(ref this.isAll, value); }

        /// <summary>
        /// Gets the help topic from another assembly when a command-specific help topic is requested.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Resume Video";

        /// <summary>
        /// Gets the name to display to users to identify this command to the end user.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Resume Video";

        /// <summary>
        /// Gets a value to sort the command if no other sort criteria is more important.
        /// </summary>
        /// <returns>The <see cref="int" /> sort value.</returns>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ResumeVideoOrder; // in the middle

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
            // A null argument asks the agent to resume every video, and the ID is then not
            // evaluated. A parameter without local data leaves only global variables for the ID
            // expression.
            agent.Resume(this.IsAll ? null : this.ID.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
        }

        #endregion Methods
    }
}

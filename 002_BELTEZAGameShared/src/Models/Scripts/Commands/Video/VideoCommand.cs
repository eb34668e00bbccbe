using System.ComponentModel;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Video
{
    /// <summary>
    /// Base class for video commands.
    /// </summary>
    public abstract class VideoCommand : Command
    {
        #region Fields

        /// <summary>
        /// Constant for video group name.
        /// </summary>
        protected const string VideoGroup = "Video";

        /// <summary>
        /// Constant for video group order.
        /// </summary>
        protected const int VideoGroupOrder = 95;

        /// <summary>
        /// Constant order for play video command.
        /// </summary>
        protected const int PlayVideoOrder = 0;

        /// <summary>
        /// Constant order for pause video command.
        /// </summary>
        protected const int PauseVideoOrder = 1;

        /// <summary>
        /// Constant order for resume video command.
        /// </summary>
        protected const int ResumeVideoOrder = 2;

        /// <summary>
        /// Constant order for stop video command.
        /// </summary>
        protected const int StopVideoOrder = 3;

        /// <summary>
        /// Constant order for change video command.
        /// </summary>
        protected const int ChangeVideoOrder = 1;

        /// <summary>
        /// Every subclass shares this ID, which defaults to zero. Play, pause, resume and stop find
        /// the same video only when they evaluate to the same integer, so a variable-based ID must
        /// hold the same value when each command runs. The order constants above match the
        /// SortOrder values in the subclasses, and ChangeVideoOrder has the same value as
        /// PauseVideoOrder. The derived classes return literal numbers instead of these constants,
        /// so both must be changed together.
        /// </summary>
        private VariableOrValue id = 0;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the video to play.
        /// </summary>
        public VariableOrValue ID { get => this.id; set => this.UpdateProperty(ref this.id, value); }

        /// <summary>
        /// Gets the category this command belongs to. If the category does not
        /// exist it will not be shown.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Category => VideoGroup;

        /// <summary>
        /// Gets the color of the command in the script editor.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new Color(132, 255, 255);

        /// <summary>
        /// Gets a value to use to sort the group of commands in the editor. Each group of commands has a main order
        /// which sorts against the main menu.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => VideoGroupOrder;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the ID of the video.
        /// </summary>
        /// <param name="localVariables">The local variables.</param>
        /// <returns>System.Int32.</returns>
        protected int GetID(Variable[] localVariables) => this.ID.EvaluateInteger(localVariables, GameAgent.GlobalData.Variables);

        #endregion Methods
    }
}

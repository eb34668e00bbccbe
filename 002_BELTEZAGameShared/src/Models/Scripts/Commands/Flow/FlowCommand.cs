/*
 * Shared base for control-flow script commands. It fixes their category name, the group's position
 * among categories and their editor color, and defines the sort positions of each flow command
 * within the group.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow
{
    public abstract class FlowCommand : Command
    {
        #region Constants

        protected const string FlowGroup = "Control Flow";
        protected const int FlowGroupOrder = 80;

        /// <summary>
        /// Sort positions within the Control Flow group, used by each subclass's SortOrder. Gaps
        /// between the values leave room for further commands without renumbering.
        /// </summary>
        protected const int ConditionalCommandOrder = 0;
        protected const int WaitCommandOrder = 3;
        protected const int ToggleControlsOrder = 5;
        protected const int ForLoopCommandOrder = 10;
        protected const int WhileLoopCommandOrder = 11;
        protected const int BreakLoopCommandOrder = 20;
        protected const int ExitScriptCommandOrder = 21;
        protected const int CodeBlockCommandOrder = 99;
        protected const int CommentCommandOrder = 100;

        #endregion Constants

        #region Properties

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string Category { get => FlowGroup; }

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder { get => FlowGroupOrder; }

        /// <summary>
        /// One fixed RGB color shared by every flow command in the editor.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new Color(102, 187, 106);

        #endregion
    }
}

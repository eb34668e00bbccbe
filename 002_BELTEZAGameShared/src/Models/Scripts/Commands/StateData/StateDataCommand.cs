/*
 * Abstract base for save-state commands. It gives every subclass the same editor category, group
 * order and editor colour, and hides these from both JSON serializers so they stay out of saved
 * scripts.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.StateData
{
    public abstract class StateDataCommand : Command, ISystemCommand
    {
        protected const string StateDataGroup = "Save State Management";
        protected const int StateDataGroupOrder = 5;

        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Category => StateDataGroup;
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => StateDataGroupOrder;

        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override Natives.Color EditorColor { get; } = new(255, 82, 82);
    }
}

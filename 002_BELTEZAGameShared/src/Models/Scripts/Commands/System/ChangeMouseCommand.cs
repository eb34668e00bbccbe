/*
 * Lets a script decide whether the player may move the mouse position. The editable value is
 * phrased as "changeable", but the input agent stores the opposite, a lock. Execute resolves the
 * switch and writes its negation.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.System
{
    [JsonTypeRegistry(typeof(ChangeMouseCommand), typeof(Command))]
    public class ChangeMouseCommand : SystemCommand, ISystemCommand
    {
        private SwitchOrValue isMousePositionChangeable = (SwitchOrValue)true;

        public SwitchOrValue IsMousePositionChangeable { get => isMousePositionChangeable; set => this.UpdateProperty(ref isMousePositionChangeable, value, nameof(IsMousePositionChangeable)); }

        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Change Mouse";
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Change Mouse";
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => 20;

        public override void Execute(object parameter)
        {
            // Inversion example: if the value evaluates true, IsMousePositionLocked becomes false;
            // if it evaluates false, the mouse is locked. The local switches are used only if
            // parameter is an ILocalDataSource.
            GameAgent.Input.IsMousePositionLocked = !IsMousePositionChangeable.Evaluate((parameter as ILocalDataSource)?.Switches, GameAgent.GlobalData.Switches);
        }
    }
}

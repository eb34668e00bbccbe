/*
 * Script command that evaluates IsEnabled against the script's local switches, when the parameter
 * supplies them, and the global switches, then assigns the result to GameAgent.DisableControls.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow
{
    public class ToggleControlsCommand : FlowCommand, ISystemCommand
    {
        private SwitchOrValue isEnabled = false;
        public SwitchOrValue IsEnabled { get => isEnabled; set => UpdateProperty(ref isEnabled, value); }
        public override string HelpTopic => "Commands/Toggle Controls";
        public override string Name => "Toggle Controls";
        public override int SortOrder => ToggleControlsOrder;

        /// <summary>
        /// A parameter that is not an ILocalDataSource passes null for the local switches.
        /// </summary>
        public override void Execute(object parameter) => GameAgent.DisableControls = IsEnabled.Evaluate((parameter as ILocalDataSource)?.Switches, GameAgent.GlobalData.Switches);
    }
}

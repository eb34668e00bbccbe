/*
 * Script command that turns player controls on or off. It evaluates a switch-or-value against the
 * local and global switches and stores the inverse in the game agent's disable flag. When controls
 * end up disabled, every active party member's intended movement is reset to zero.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Flow;

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;
using Newtonsoft.Json;

[JsonTypeRegistry(typeof(ToggleControlsCommand), typeof(Command))]
public class ToggleControlsCommand : FlowCommand, ISystemCommand
{
    public SwitchOrValue IsEnabled
    {
        get => isEnabled;
        set => UpdateProperty(ref isEnabled, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Toggle Controls";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Toggle Controls";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => ToggleControlsOrder;

    public override void Execute(object parameter)
    {
        // The value is negated because the agent's flag records disabled, not enabled. Local
        // switches come from the parameter only when it is an ILocalDataSource; otherwise null is
        // passed.
        GameAgent.DisableControls = !IsEnabled.Evaluate((parameter as ILocalDataSource)?.Switches, GameAgent.GlobalData.Switches);

        if (GameAgent.DisableControls)
        {
            // Clears movement already requested for each active member, so none carries over while
            // controls are off.
            for (int i = 0; i < RPGAgent.Party.ActiveMembers.Count; i++)
            {
                RPGAgent.Party.ActiveMembers[i].IntendedMovement = Vector3D.Zero;
            }
        }
    }

    #region Fields
    /// <summary>
    /// Defaults to false, so a newly created command disables controls when it runs.
    /// </summary>
    private SwitchOrValue isEnabled = false;
    #endregion
}

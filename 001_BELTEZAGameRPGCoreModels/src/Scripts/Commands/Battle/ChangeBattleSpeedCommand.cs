/*
 * Script command that sets the battle manager's UpdateTimeScalar. Multiplier may be a literal or a
 * variable reference, and it is evaluated as a float each time the command runs.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;

[JsonTypeRegistry(typeof(ChangeBattleSpeedCommand), typeof(Command))]
public class ChangeBattleSpeedCommand : BattleCommand, ISystemCommand
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string HelpTopic => "Commands/Change Battle Speed";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Change Battle Speed";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => ChangeBattleSpeedCommandOrder;

	/// <summary>
	/// A new command starts with a literal multiplier of 1.0 until the editor or serialized data
	/// sets another value.
	/// </summary>
	private VariableOrValue multiplier = 1.0f;

	public VariableOrValue Multiplier { get => multiplier; set => UpdateProperty(ref multiplier, value); }

	public override void Execute(object parameter)
	{
		// If parameter is not an ILocalDataSource, null is passed as the local variable set, and
		// the evaluation receives only the global variables.
		RPGAgent.BattleManager.UpdateTimeScalar = Multiplier.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
	}
}

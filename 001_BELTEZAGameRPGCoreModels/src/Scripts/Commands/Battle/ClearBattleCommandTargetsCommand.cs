/*
 * User-interface script command that calls Untarget on every battler the battle manager holds. It
 * has no settings of its own and does not read its parameter.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;

[JsonTypeRegistry(typeof(ClearBattleCommandTargetsCommand), typeof(Command))]
public class ClearBattleCommandTargetsCommand : BattleCommand, IUserInterfaceCommand
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Clear Battle Command Targets";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => ClearBattleCommandTargetsCommandOrder;

	public override void Execute(object parameter)
	{
		RPGAgent.BattleManager.Battlers.ForEach(i => i.Untarget());
	}
}

/*
 * Base class for battle script commands. It fixes their category, editor color and group order,
 * and holds the sort-order constants that subclasses return as SortOrder. FindBattleCommand
 * searches the battle manager's scheduled battler commands depth first. It checks each command
 * before its children and returns the first command whose UniqueID matches, or null if none does.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;

public abstract class BattleCommand : RPGCommand
{
	protected const int StartBattleCommandOrder = 0;

	protected const int ScheduleBattleCommandCommandOrder = 100;

	protected const int ShowBattleCommandTargetsCommandOrder = 101;

	protected const int ClearBattleCommandTargetsCommandOrder = 102;

	protected const int EndBattleCommandOrder = 110;

	protected const int ChangeBattleSpeedCommandOrder = 200;

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Category => BattleGroup;

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override Color EditorColor { get; } = new Color(165, 216, 167);

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int GroupOrder => BattleGroupOrder;

	/// <summary>
	/// Looks through each top-level scheduled command and, when that command has children, through
	/// its whole subtree before moving on to the next top-level command.
	/// </summary>
	protected IBattleCommand FindBattleCommand(Guid uniqueID)
	{
		foreach (var item in RPGAgent.BattleManager.SchedulingBattlerCommands)
		{
			if (item.UniqueID == uniqueID)
			{
				return item;
			}

			if (item.Children is not null)
			{
				var subCommand = SearchCommandChildren(item, uniqueID);

				if (subCommand is not null)
				{
					return subCommand;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Recurses through every level of Children and returns the first match found. A null command,
	/// or one with no children, yields null.
	/// </summary>
	private IBattleCommand SearchCommandChildren(IBattleCommand command, Guid uniqueID)
	{
		if (command?.Children is not null)
		{
			foreach (var item in command.Children)
			{
				if (item.UniqueID == uniqueID)
				{
					return item;
				}

				if (item?.Children is not null)
				{
					var subCommand = SearchCommandChildren(item, uniqueID);

					if (subCommand is not null)
					{
						return subCommand;
					}
				}
			}
		}

		return null;
	}
}

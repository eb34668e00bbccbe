/*
 * Adds, re-ranks or removes a class modifier on the targeted actor's statistics. Execute resolves
 * the target and evaluates the class index against local and global variables. It then looks for
 * an existing class modifier with that index. If one exists, IsRemove removes it; otherwise Rank
 * sets its rank, or adds to it when IsDeltaOperation is set. If none exists and IsRankValue is
 * set, a new ClassStatisticsProvider is built from that class's statistics table and added.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Character;

[JsonTypeRegistry(typeof(ChangeClassCommand), typeof(Command))]
public class ChangeClassCommand : CharacterCommand, ISystemCommand
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string HelpTopic => "Commands/Change Class";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Change Class";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => ChangeClassCommandOrder;

	private VariableOrValue @class = 0;

	private bool isDeltaOperation = false;

	private bool isRankValue = false;

	private VariableOrValue rank = 1;

	public VariableOrValue Class { get => @class; set => UpdateProperty(ref @class, value); }

	public bool IsDeltaOperation { get => isDeltaOperation; set => UpdateProperty(ref isDeltaOperation, value); }

	/// <summary>
	/// IsRankValue and IsRemove are two views of one field. UpdateProperty is also given the name
	/// "IsRemove", so the inverse view is reported along with this one.
	/// </summary>
	public bool IsRankValue { get => isRankValue; set => UpdateProperty(ref isRankValue, value, nameof(IsRankValue), "IsRemove"); }

	public bool IsRemove { get => !IsRankValue; set => IsRankValue = !value; }

	public VariableOrValue Rank { get => rank; set => UpdateProperty(ref rank, value); }

	public override void Execute(object parameter)
	{
		if ((Target.GetActor(parameter) as IStatisticsContainer) is IStatisticsContainer statContainer)
		{
			var localData = parameter as ILocalDataSource;

			var classValue = Class.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables);

			// Indices outside the class list make the command do nothing. For example, with 5
			// classes, 0 to 4 are accepted and -1 or 5 are ignored.
			if (classValue >= 0 && classValue < RPGAgent.Database.Classes.Items.Count)
			{
				IStatisticsProvider? value = null;

				// Only the first modifier whose Index matches is used, because the loop breaks on
				// the first hit.
				for (var i = 0; i < statContainer.Statistics.ClassModifiers.Count; i++)
				{
					if (statContainer.Statistics.ClassModifiers[i].Index == classValue)
					{
						value = statContainer.Statistics.ClassModifiers[i];
						break;
					}
				}

				if (value is not null)
				{
					if (IsRemove)
					{
						statContainer.Statistics.Remove(value);
					}
					else
					{
						var rankValue = Rank.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables);

						if (IsDeltaOperation)
						{
							// Delta example: an existing rank of 2 with Rank evaluating to 3
							// becomes 5. In absolute mode the same input would give 3.
							value.Rank += rankValue;
						}
						else
						{
							value.Rank = rankValue;
						}
					}
				}
				else if (IsRankValue)
				{
					var rankValue = Rank.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables);

					// Both formula names are lowercased. A growth or rank statistic that the
					// database lookup does not return leaves the matching name null.
					value = new ClassStatisticsProvider()
					{
						GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(RPGAgent.Database.Classes.Items[classValue].StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),

						RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(RPGAgent.Database.Classes.Items[classValue].StatisticsTable.RankIndex)?.FormulaName?.ToLower(),

						Index = classValue
					};

					// A new provider always gets Rank as an absolute value, even when
					// IsDeltaOperation is set.
					value.Rank = rankValue;

					statContainer.Statistics.Add(value);
				}
			}
		}
	}
}

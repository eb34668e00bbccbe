/*
 * Restores the target actor. Depending on two switches, it removes all of the actor's status
 * effects and refills stored statistics to their maximums. Both switches are evaluated against
 * local and global switches and default to true.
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

[JsonTypeRegistry(typeof(RestoreCharacterCommand), typeof(Command))]
public class RestoreCharacterCommand : CharacterCommand, ISystemCommand
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string HelpTopic => "Commands/Restore Character";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override string Name => "Restore Character";

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int SortOrder => RestoreCharacterCommandOrder;

	private SwitchOrValue includeStatistics = true;

	private SwitchOrValue includeStatus = true;

	public SwitchOrValue IncludeStatistics { get => includeStatistics; set => UpdateProperty(ref includeStatistics, value); }

	public SwitchOrValue IncludeStatus { get => includeStatus; set => UpdateProperty(ref includeStatus, value); }

	public override void Execute(object parameter)
	{
		if ((Target.GetActor(parameter) as IStatisticsContainer) is IStatisticsContainer statContainer)
		{
			var localData = parameter as ILocalDataSource;

			if (IncludeStatus.Evaluate(localData?.Switches, GameAgent.GlobalData.Switches))
			{
				// Removes the first entry until the list is empty instead of iterating over it.
				// This relies on each Remove call shrinking StatusEffects; if an entry were not
				// taken out, the loop would not end.
				while (statContainer.Statistics.StatusEffects.Count > 0)
				{
					RPGAgent.StatusEffectManager.Remove(statContainer.Statistics, statContainer.Statistics.StatusEffects[0]);
				}
			}

			if (IncludeStatistics.Evaluate(localData?.Switches, GameAgent.GlobalData.Switches))
			{
				// Each StoreStatistics key k is paired with a maximum named "max_" + k. Keys
				// without such a maximum in Current are skipped.
				foreach (var item in BaseStatisticsProvider.StoreStatistics)
				{
					var maxFormula = $"max_" + item.Key;

					if (statContainer.Statistics.Current.ContainsKey(maxFormula))
					{
						// Example: a current value of 30 with a maximum of 100 adds 70. A current
						// value above the maximum gives a negative difference, which lowers it to
						// the maximum.
						var valuesToAdd = statContainer.Statistics.Current[maxFormula] - statContainer.Statistics.Current[item.Key];

						statContainer.Statistics.AddValue(item.Key, valuesToAdd);
					}
				}
			}
		}
	}
}

/*
 * Restores every active party member according to two switch-or-value settings, evaluated against
 * local and global switches. One strips all status effects, and the other refills each stored
 * statistic that has a matching max_ counterpart. Both settings default to true and are evaluated
 * once per hero.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;

[JsonTypeRegistry(typeof(RestorePartyCommand), typeof(Shared.Models.Scripts.Command))]
public class RestorePartyCommand : PartyCommand, ISystemCommand
{
    private SwitchOrValue includeStatistics = true;
    private SwitchOrValue includeStatus = true;

    public SwitchOrValue IncludeStatistics
    {
        get => includeStatistics;
        set => UpdateProperty(ref includeStatistics, value);
    }

    public SwitchOrValue IncludeStatus
    {
        get => includeStatus;
        set => UpdateProperty(ref includeStatus, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Restore Party";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Restore Party";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => RestorePartyCommandOrder;

    public override void Execute(object parameter)
    {
        // Null when the parameter is not an ILocalDataSource; Evaluate still receives the global
        // switches.
        var localSwitches = (parameter as ILocalDataSource)?.Switches;

        for (var index = 0; index < RPGAgent.Party.ActiveMembers.Count; index++)
        {
            var hero = RPGAgent.Party.ActiveMembers[index];

            if (IncludeStatus.Evaluate(localSwitches, GameAgent.GlobalData.Switches))
            {
                // Always removes the first remaining effect through the manager; the loop ends
                // only once removal shrinks the list.
                while (hero.Statistics.StatusEffects.Count > 0)
                    RPGAgent.StatusEffectManager.Remove(hero.Statistics, hero.Statistics.StatusEffects[0]);
            }

            if (IncludeStatistics.Evaluate(localSwitches, GameAgent.GlobalData.Switches))
            {
                foreach (var (key, value) in Models.Statistics.Providers.BaseStatisticsProvider.StoreStatistics)
                {
                    // A statistic is restored only when a key named max_ plus its name exists, for
                    // example hp with max_hp.
                    var maxKey = $"max_{key}";

                    if (!hero.Statistics.Current.ContainsKey(maxKey))
                        continue;

                    // With hp at 30 and max_hp at 100 the restore value is 70; a current value
                    // above its maximum gives a negative value.
                    var restoreValue = hero.Statistics.Current[maxKey] - hero.Statistics.Current[key];

                    // We can just add the missing statistics. This will allow for potential secondary effects to trigger but,
                    // still ensure the primary stats are updated during the execution.
                    hero.Statistics.AddValue(key, restoreValue);
                }
            }
        }
    }
}

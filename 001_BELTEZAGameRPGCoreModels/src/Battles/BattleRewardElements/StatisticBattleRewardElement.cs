/*
 * A reward element that raises a named statistic, FormulaName, for every active party member after
 * a battle and records the gain in the battle summary.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements;

[JsonTypeRegistry(typeof(StatisticBattleRewardElement), typeof(BattleRewardElement))]
public class StatisticBattleRewardElement : BattleRewardElement
{
    private int amount;
    private string formulaName;
    private int maximumAmount;
    private int minimumAmount;
    private bool isRandom = false;

    public int Amount { get => amount; set => UpdateProperty(ref amount, value); }
    public string FormulaName { get => formulaName; set => UpdateProperty(ref formulaName, value); }
    public bool IsRandom { get => isRandom; set => UpdateProperty(ref isRandom, value); }
    public int MaximumAmount { get => maximumAmount; set => UpdateProperty(ref maximumAmount, value); }
    public int MinimumAmount { get => minimumAmount; set => UpdateProperty(ref minimumAmount, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Statistic";

    public override void Execute()
    {
        // A single value is chosen up front and shared by all members, so a random reward is not
        // rolled per member.
        var value = IsRandom ? MathAgent.RandomInteger(MinimumAmount, MaximumAmount) : Amount;

        RPGAgent.Party.ActiveMembers.ForEach(i =>
        {
            i.Statistics.AddValue(FormulaName, value);
        });

        // The summary gets the value once, not once per member: with three active members and
        // Amount 5, each member gains 5 and the summary entry grows by 5.
        RPGAgent.BattleManager.BattleSummary.Statistics.AddOrIncrement(FormulaName, value);
    }
}

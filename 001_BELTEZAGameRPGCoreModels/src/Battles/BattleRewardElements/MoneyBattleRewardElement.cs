/*
 * A reward element that pays money to the party after a battle, either the fixed Amount or a
 * random integer between MinimumAmount and MaximumAmount.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements;

[JsonTypeRegistry(typeof(MoneyBattleRewardElement), typeof(BattleRewardElement))]
public class MoneyBattleRewardElement : BattleRewardElement
{
    private int amount;
    private int maximumAmount;
    private int minimumAmount;
    private bool isRandom = false;

    public int Amount { get => amount; set => UpdateProperty(ref amount, value); }
    public bool IsRandom { get => isRandom; set => UpdateProperty(ref isRandom, value); }
    public int MaximumAmount { get => maximumAmount; set => UpdateProperty(ref maximumAmount, value); }
    public int MinimumAmount { get => minimumAmount; set => UpdateProperty(ref minimumAmount, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Money";

    public override void Execute()
    {
        if (IsRandom)
        {
            // One roll is made, and the same value goes to both the party's money and the battle
            // summary, so the summary matches what was paid.
            var value = MathAgent.RandomInteger(MinimumAmount, MaximumAmount);

            RPGAgent.Party.Money += value;
            RPGAgent.BattleManager.BattleSummary.Money += value;
        }
        else
        {
            // With IsRandom false, the minimum and maximum are ignored.
            RPGAgent.Party.Money += Amount;
            RPGAgent.BattleManager.BattleSummary.Money += Amount;
        }
    }
}

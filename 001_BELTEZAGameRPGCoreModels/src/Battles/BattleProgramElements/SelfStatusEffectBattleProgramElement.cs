/*
 * A program element that adds or removes a set of status effects on the acting battler when its
 * battle action runs. StatusEffects holds database indices, and CachedStatusEffects resolves them
 * to StatusEffect objects once. The action passes each resolved effect to the status effect
 * manager's Apply or Remove, depending on IsAdd.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(SelfStatusEffectBattleProgramElement), typeof(BattleProgramElement))]
public class SelfStatusEffectBattleProgramElement : BattleProgramElement
{
    private List<StatusEffect> cachedStatusEffects;
    /// <summary>
    /// Defaults to false, so a new element removes effects until IsAdd is set; IsRemove is simply
    /// its negation.
    /// </summary>
    private bool isAdd = false;
    private List<int> statusEffects = new();

    public bool IsAdd { get => isAdd; set => UpdateProperty(ref isAdd, value, nameof(IsRemove)); }
    public bool IsRemove { get => !isAdd; set => IsAdd = !value; }
    public List<int> StatusEffects { get => statusEffects; set => UpdateProperty(ref statusEffects, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Alter Status Effect";

    protected List<StatusEffect> CachedStatusEffects
    {
        get
        {
            // The cache is built lazily on first read and then reused, so indices changed in
            // StatusEffects afterwards are not picked up. Indices with no database entry are
            // skipped and duplicates are added once, so [2, 2, 99] with no entry at 99 yields one
            // effect.
            if (cachedStatusEffects == null)
            {
                cachedStatusEffects = new List<StatusEffect>();

                foreach (var index in StatusEffects)
                {
                    var value = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(index);
                    if (value != null &&
                        !cachedStatusEffects.Contains(value))
                    {
                        cachedStatusEffects.Add(value);
                    }
                }
            }

            return cachedStatusEffects;
        }
    }

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();
        action.User = battler;
        action.CodedAction = () =>
        {
            foreach (var item in CachedStatusEffects)
            {
                if (IsAdd)
                {
                    RPGAgent.StatusEffectManager.Apply(battler.Statistics, item);
                }
                else
                {
                    RPGAgent.StatusEffectManager.Remove(battler.Statistics, item);
                }
            }
        };

        return action;
    }
}

/*
 * A battle condition on the battler passed as the first parameter. Normally it holds when that
 * battler has every listed status effect; with IsInverted it holds when the battler has none of
 * them. IDs are resolved to database StatusEffect objects once, on first read, and unknown IDs are
 * dropped.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions
{
    [JsonTypeRegistry(typeof(SelfStatusEffectBattleCondition), typeof(BattleCondition))]
    public class SelfStatusEffectBattleCondition : BattleCondition
    {
        private bool isInverted;
        /// <summary>
        /// Built once on first read; later changes to StatusEffects do not reach it.
        /// </summary>
        private List<StatusEffect>? cachedStatusEffects;
        private List<int> statusEffects = new();

        public bool IsInverted { get => isInverted; set => UpdateProperty(ref isInverted, value); }
        public List<int> StatusEffects { get => statusEffects; set => UpdateProperty(ref statusEffects, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "My Status Effect";

        protected List<StatusEffect> CachedStatusEffects
        {
            get
            {
                if (cachedStatusEffects is null)
                {
                    cachedStatusEffects = new List<StatusEffect>();
                    for (var i = 0; i < StatusEffects.Count; i++)
                    {
                        var statusEffect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(StatusEffects[i]);
                        if (statusEffect is not null)
                            cachedStatusEffects.Add(statusEffect);
                    }
                }
                return cachedStatusEffects;
            }
        }

        public override bool Evaluate(params object[] parameters)
        {
            // Without a battler as the first parameter the result is false, whether or not the
            // check is inverted.
            if (parameters is not null && parameters.Length > 0 && parameters[0] is IBattler battler)
            {
                // An empty list passes for any battler, inverted or not.
                foreach (var statusEffect in CachedStatusEffects)
                {
                    // Not inverted, a missing effect fails; inverted, a present effect fails. For
                    // example, with effects [A, B] and a battler holding only A, normal mode fails
                    // on B and inverted mode fails on A.
                    if (
                        !(IsInverted || battler.Statistics.StatusEffects.ContainsItem(statusEffect)) ||
                        (IsInverted && battler.Statistics.StatusEffects.ContainsItem(statusEffect)) 
                       )
                        return false;
                }
                return true;
            }
            return false;
        }
    }
}

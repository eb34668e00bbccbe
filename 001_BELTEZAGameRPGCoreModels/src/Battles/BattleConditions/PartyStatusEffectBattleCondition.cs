/*
 * A battle condition that holds when every hero in the battle carries every listed status effect.
 * IDs are resolved to database StatusEffect objects once, on first read; unknown IDs and repeats
 * are dropped. No heroes or an empty list makes the condition true.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions
{
    [JsonTypeRegistry(typeof(PartyStatusEffectBattleCondition), typeof(BattleCondition))]
    public class PartyStatusEffectBattleCondition : BattleCondition
    {
        /// <summary>
        /// Built once on first read; later changes to StatusEffects do not reach it.
        /// </summary>
        List<StatusEffect>? cachedStatusEffects;
        private List<int> statusEffects = new();

        public List<int> StatusEffects { get => statusEffects; set => UpdateProperty(ref statusEffects, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Party Status Effect";

        protected List<StatusEffect> CachedStatusEffects
        {
            get
            {
                if (cachedStatusEffects is null)
                {
                    cachedStatusEffects = new List<StatusEffect>();
                    foreach (var id in StatusEffects)
                    {
                        var statusEffect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(id);
                        // Repeats are skipped, so [3, 3, 5] yields two effects; the result is the
                        // same, with fewer checks per hero.
                        if (statusEffect is not null && !cachedStatusEffects.Contains(statusEffect))
                            cachedStatusEffects.Add(statusEffect);
                    }
                }
                return cachedStatusEffects;
            }
        }

        public override bool Evaluate(params object[] parameters)
        {
            foreach (var hero in RPGAgent.BattleManager.Heroes)
            {
                foreach (var statusEffect in CachedStatusEffects)
                {
                    // One hero missing one effect is enough for false.
                    if (!hero.Statistics.StatusEffects.ContainsItem(statusEffect))
                        return false;
                }
            }
            return true;
        }
    }
}

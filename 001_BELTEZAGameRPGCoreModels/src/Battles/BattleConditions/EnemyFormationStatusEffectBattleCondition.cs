/*
 * A battle condition that holds when every current enemy carries every listed status effect. The
 * stored IDs are turned into database StatusEffect objects once, on first read, and unknown IDs
 * are dropped. Both loops are vacuous on empty input, so no enemies or an empty list makes the
 * condition true.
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
    [JsonTypeRegistry(typeof(EnemyFormationStatusEffectBattleCondition), typeof(BattleCondition))]
    public class EnemyFormationStatusEffectBattleCondition : BattleCondition
    {
        /// <summary>
        /// Built once on first read; later changes to StatusEffects do not reach it.
        /// </summary>
        List<StatusEffect>? cachedStatusEffects;
        private List<int> statusEffects = new();

        public List<int> StatusEffects { get => statusEffects; set => UpdateProperty(ref statusEffects, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Enemy Formation Status Effect";

        protected List<StatusEffect> CachedStatusEffects
        {
            get
            {
                if (cachedStatusEffects is null)
                {
                    cachedStatusEffects = new List<StatusEffect>();
                    for (var i = 0; i < statusEffects.Count; i++)
                    {
                        // An ID outside the database is skipped, so a list of only unknown IDs
                        // leaves nothing to check and Evaluate returns true.
                        var statusEffect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(statusEffects[i]);
                        if (statusEffect is not null)
                            cachedStatusEffects.Add(statusEffect);
                    }
                }
                return cachedStatusEffects;
            }
        }

        public override bool Evaluate(params object[] parameters)
        {
            foreach (var enemy in RPGAgent.BattleManager.Enemies)
            {
                foreach (var statusEffect in CachedStatusEffects)
                {
                    // The first enemy missing any listed effect ends the check with false.
                    if (!enemy.Statistics.StatusEffects.ContainsItem(statusEffect))
                        return false;
                }
            }
            return true;
        }
    }
}

/*
 * A battle condition that passes by chance.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions
{
    [JsonTypeRegistry(typeof(RandomBattleCondition), typeof(BattleCondition))]
    public class RandomBattleCondition : BattleCondition
    {
        private float chance = 1;

        public float Chance { get => chance; set => UpdateProperty(ref chance, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Random";

        /// <summary>
        /// Each call draws a fresh MathAgent.RandomFloat value, so repeated evaluations can differ.
        /// The comparison is strict, so a draw equal to Chance fails.
        /// </summary>
        public override bool Evaluate(params object[] parameters) => MathAgent.RandomFloat() < Chance;
    }
}

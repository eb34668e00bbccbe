/*
 * A battle condition that compares one statistic of the battler passed as the first parameter.
 * Value mode compares the statistic directly with Value. Scale mode parses Value as a factor,
 * multiplies the matching "max_" statistic by it and compares against that. A missing battler, a
 * missing statistic or an unparsable factor gives false.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Globalization;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions
{
    [JsonTypeRegistry(typeof(SelfStatisticBattleCondition), typeof(BattleCondition))]
    public class SelfStatisticBattleCondition : BattleCondition, IEnemyBattleCondition
    {
        private string formulaName;
        private bool isScaleComparison;
        private Operand operand;
        private string value;

        public string FormulaName {  get => formulaName; set => UpdateProperty(ref formulaName, value); }
        /// <summary>
        /// IsValueComparison is just the inverse of this flag, so both are one stored bool and
        /// changing either notifies for both.
        /// </summary>
        public bool IsScaleComparison { get => isScaleComparison; set => UpdateProperty(ref isScaleComparison, value, nameof(IsValueComparison)); }
        public bool IsValueComparison { get => !IsScaleComparison; set => IsScaleComparison = !value; }
        public Operand Operand { get => operand; set => UpdateProperty(ref operand, value); }
        public string Value { get => value; set { if (this.value == value) return; this.value = value; RaisePropertyChanged(nameof(Value)); } }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "My Statistic";

        public override bool Evaluate(params object[] parameters)
        {
            // The first parameter must be an IBattler that has the statistic named by FormulaName;
            // otherwise the result is false.
            if (parameters is not null && parameters.Length > 0 && parameters[0] is IBattler battler && battler.Statistics.Current.ContainsKey(formulaName))
            {
                if (IsValueComparison)
                {
                    return battler.Statistics.Current[formulaName].Evaluate(Operand, value);
                }
                else if (IsScaleComparison)
                {
                    // For FormulaName "hp" the ceiling is read from "max_hp".
                    var fieldName = "max_" + FormulaName;
                    // Parsing uses the invariant culture, so "0.5" is accepted and "0,5" fails,
                    // which makes the condition false.
                    if (battler.Statistics.Current.ContainsKey(fieldName) && float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float scale))
                    {
                        // The ceiling goes through a Variable so Multiply can scale it and the
                        // threshold reaches Evaluate as a string, the same form Value has in value
                        // mode.
                        var variable = new Variable { Value = battler.Statistics.Current[fieldName].ToString() };
                        variable.Multiply(scale);
                        return battler.Statistics.Current[formulaName].Evaluate(Operand, variable.Value);
                    }
                }
            }
            return false;
        }
    }
}

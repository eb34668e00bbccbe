/*
 * A battle condition that compares the global variable at Index with the Value string using
 * Operand. It picks floating-point, integer or string comparison from the variable's own type.
 * Missing global data or an index outside the variable array makes every path return false.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions
{
    [JsonTypeRegistry(typeof(GlobalVariableBattleCondition), typeof(BattleCondition))]
    public class GlobalVariableBattleCondition : BattleCondition
    {
        private int index;
        private Operand operand;
        private string value = "0";

        public int Index { get => index; set => UpdateProperty(ref index, value); }
        public Operand Operand { get => operand; set => UpdateProperty(ref operand, value); }
        /// <summary>
        /// Raises a change notification only when the new string differs from the stored one.
        /// </summary>
        public string Value { get => value; set { if (this.value == value) return; this.value = value; RaisePropertyChanged(nameof(Value)); } }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Global Variable";

        /// <summary>
        /// Floating point is checked before integer, and anything that is neither is compared as a
        /// string. Each helper fetches the variable again, so one Evaluate may read it up to three
        /// times.
        /// </summary>
        public override bool Evaluate(params object[] parameters) => IsFloatingPointComparison() ? EvaluateAsFloatingPoint() : IsIntegerComparison() ? EvaluateAsInteger() : EvaluateAsString();
        private bool EvaluateAsFloatingPoint() => GetVariable()?.AsFloatingPoint.Evaluate(Operand, Value) ?? false;
        private bool EvaluateAsInteger() => GetVariable()?.AsInteger.Evaluate(Operand, Value) ?? false;
        private bool EvaluateAsString() => GetVariable()?.Value.Evaluate(Operand, Value) ?? false;

        /// <summary>
        /// Index -1 or one equal to the array length yields null, which each caller turns into
        /// false.
        /// </summary>
        private Variable? GetVariable() =>
            GameAgent.GlobalData is not null && Index >= 0 && Index < GameAgent.GlobalData.Variables.Length ?
                GameAgent.GlobalData.Variables[Index] : null;

        private bool IsFloatingPointComparison() => GetVariable()?.IsFloatingPoint ?? false;
        private bool IsIntegerComparison() => GetVariable()?.IsInteger ?? false;
    }
}

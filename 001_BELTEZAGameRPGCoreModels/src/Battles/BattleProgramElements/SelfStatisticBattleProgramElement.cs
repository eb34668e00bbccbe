/*
 * A program element that alters one of the acting battler's own statistics, named by FormulaName,
 * when its battle action runs. The statistic's current value is copied into a Variable. An operand
 * is then built from Value, from a random roll or from a scaled copy of the statistic, and
 * ExecuteValue applies Operation to the copy. The result is written back as a difference through
 * Statistics.AddValue rather than set directly.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Globalization;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(SelfStatisticBattleProgramElement), typeof(BattleProgramElement))]
public class SelfStatisticBattleProgramElement : BattleProgramElement
{
    private string formulaName;
    private bool isRandomOperation = false;
    private bool isScaleOperation;
    private Operation operation;
    private string randomEnd;
    private string randomStart;
    private string value = "0";

    public string FormulaName { get => formulaName; set => UpdateProperty(ref formulaName, value); }
    public bool IsRandomOperation { get => isRandomOperation; set => UpdateProperty(ref isRandomOperation, value, nameof(IsValueOperation)); }
    public bool IsScaleOperation { get => isScaleOperation; set => UpdateProperty(ref isScaleOperation, value, nameof(IsValueOperation)); }
    /// <summary>
    /// IsValueOperation is just the negation of IsScaleOperation, so exactly one of the two modes
    /// is active and the flags cannot disagree.
    /// </summary>
    public bool IsValueOperation { get => !IsScaleOperation; set => IsScaleOperation = !value; }
    public Operation Operation { get => operation; set => UpdateProperty(ref operation, value); }
    public string RandomEnd { get => randomEnd; set => UpdateProperty(ref randomEnd, value); }
    public string RandomStart { get => randomStart; set => UpdateProperty(ref randomStart, value); }
    public string Value { get => value; set { if (this.value == value) return; this.value = value; RaisePropertyChanged(); } }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Alter Statistic";

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();
        action.User = battler;
        action.CodedAction = () =>
        {
            // An unknown or unset FormulaName makes the action do nothing.
            if (battler.Statistics.Current.ContainsKey(FormulaName))
            {
                var current = new Variable { Value = battler.Statistics.Current[FormulaName].ToString() };
                var other = new Variable { Value = Value };

                if (IsValueOperation)
                {
                    // The random roll replaces Value only when both bounds are non-empty integer
                    // strings; otherwise the fixed Value stays as the operand. Example: Operation
                    // Add with RandomStart "1" and RandomEnd "6" rolls 4, and a statistic of 50
                    // becomes 54.
                    if (IsRandomOperation && !string.IsNullOrEmpty(RandomStart) && !string.IsNullOrEmpty(RandomEnd) &&
                        Variable.IsIntegerFormat(RandomStart) && Variable.IsIntegerFormat(RandomEnd))
                    {
                        var start = Convert.ToInt32(RandomStart);
                        var end = Convert.ToInt32(RandomEnd);

                        var roll = MathAgent.RandomInteger(start, end);
                        other.Value = roll.ToString();
                    }

                    //Perform the operation
                    ExecuteValue(current, other);
                }
                else if (IsScaleOperation)
                {
                    // Scale mode starts the operand from the statistic itself and multiplies it by
                    // a factor, either a random float between the bounds or Value. Example: with a
                    // statistic of 50, Value "0.5" and Operation Subtract, the operand is 25 and
                    // the result is 25.
                    other.Value = current.Value;

                    if (IsRandomOperation && !string.IsNullOrEmpty(RandomStart) && !string.IsNullOrEmpty(RandomEnd) &&
                        Variable.IsFloatingPointFormat(RandomStart) && Variable.IsFloatingPointFormat(RandomEnd))
                    {
                        var start = Convert.ToSingle(RandomStart, CultureInfo.InvariantCulture);
                        var end = Convert.ToSingle(RandomEnd, CultureInfo.InvariantCulture);

                        var roll = MathAgent.RandomFloat(start, end);
                        other.Multiply(roll);
                    }
                    else
                    {
                        other.Multiply(new Variable { Value = Value });
                    }

                    ExecuteValue(current, other);
                }

                //Determine the value
                battler.Statistics.AddValue(FormulaName, current.AsInteger - battler.Statistics.Current[formulaName]);
            }
        };

        return action;
    }

    private void ExecuteValue(Variable variable, Variable other)
    {
        if (other == null) return;

        // Operation values outside these six leave the copy unchanged, so the delta written back
        // is zero.
        switch (Operation)
        {
            case Operation.Set: variable.Set(other); break;
            case Operation.Add: variable.Add(other); break;
            case Operation.Subtract: variable.Subtract(other); break;
            case Operation.Multiply: variable.Multiply(other); break;
            case Operation.Divide: variable.Divide(other); break;
            case Operation.Modulus: variable.Modulus(other); break;
        }
    }
}

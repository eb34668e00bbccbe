/*
 * Compares the party's money with a target value using Operand. The target is Value by default, or
 * a global or local variable when one of the comparison indices is set. Both sides pass through
 * the Variable integer comparison, with the target given as a string. A chosen variable that
 * cannot be looked up makes the condition false.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Conditions;

[JsonTypeRegistry(typeof(MoneyCondition), new[] { typeof(Condition) })]
public class MoneyCondition : Condition
{
    #region Properties

    public int? ComparisonGlobalVariableIndex { get; set; } = null;
    public int? ComparisonLocalVariableIndex { get; set; } = null;
    public int Index { get; set; } = -1;
    public Operand Operand { get; set; }
    public int Value { get; set; } = 0;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Money";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => 300;

    #endregion

    #region Methods

    public override bool Evaluate(object parameter)
    {
        // Money is wrapped in a Variable through its string form so that Variable's AsInteger
        // comparison can be used.
        var currentMoney = new Variable { Value = RPGAgent.Party.Money.ToString() };
        // With neither index set, Value is the target; for example, 100 becomes "100".
        var comparisonValue = Value.ToString();

        // The global index takes precedence: when both indices are set, the local one is never
        // read.
        if (ComparisonGlobalVariableIndex != null)
        {
            var comparisonVariable = GetGlobalVariable(ComparisonGlobalVariableIndex.Value);
            if (comparisonVariable == null)
            {
                // A missing or out-of-range variable fails the condition rather than falling back
                // to Value.
                return false;
            }

            comparisonValue = comparisonVariable.Value;
        }
        else if (ComparisonLocalVariableIndex != null)
        {
            var comparisonVariable = GetLocalVariable(parameter, ComparisonLocalVariableIndex.Value);
            if (comparisonVariable == null)
            {
                return false;
            }

            comparisonValue = comparisonVariable.Value;
        }

        return currentMoney.AsInteger.Evaluate(Operand, comparisonValue);
    }

    private Variable GetGlobalVariable(int index)
    {
        // Returns null when GlobalData is null or the index is negative or at least
        // Variables.Length. For example, index 5 with 5 variables gives null.
        if (GameAgent.GlobalData != null && index >= 0 && index < GameAgent.GlobalData.Variables.Length)
        {
            return GameAgent.GlobalData.Variables[index];
        }

        return null;
    }

    private Variable GetLocalVariable(object parameter, int index)
    {
        var localDataSource = parameter as ILocalDataSource;
        // Returns null when the parameter is not an ILocalDataSource or the index is out of range.
        if (localDataSource != null && index >= 0 && index < localDataSource.Variables.Length)
        {
            return localDataSource.Variables[index];
        }

        return null;
    }

    #endregion
}

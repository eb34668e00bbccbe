/*
 * A program element that changes one global variable when its battle action runs. GetBattleAction
 * checks Index against the global variable array and captures that variable. The action then
 * applies Operation with the fixed Value or, with IsRandomOperation, first rolls a number between
 * RandomStart and RandomEnd and applies Operation with that roll. Both paths end in ExecuteValue,
 * which carries out the chosen Operation on the captured variable.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Globalization;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(GlobalVariableBattleProgramElement), typeof(BattleProgramElement))]
public class GlobalVariableBattleProgramElement : BattleProgramElement
{
    private int index;
    private Operation operation;
    private string randomEnd;
    private string randomStart;
    private bool isRandomOperation = false;
    private string value = "0";

    public int Index { get => index; set => UpdateProperty(ref index, value); }
    public bool IsRandomOperation { get => isRandomOperation; set => UpdateProperty(ref isRandomOperation, value); }
    public Operation Operation { get => operation; set => UpdateProperty(ref operation, value); }
    public string RandomEnd { get => randomEnd; set => UpdateProperty(ref randomEnd, value); }
    public string RandomStart { get => randomStart; set => UpdateProperty(ref randomStart, value); }
    public string Value { get => value; set { if (this.value == value) return; this.value = value; RaisePropertyChanged(); } }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Global Variable";

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();
        action.User = battler;

        // The index is checked only here, when the action is built. An out-of-range index leaves
        // CodedAction unset, so the action carries only its user.
        if (Index >= 0 && Index < GameAgent.GlobalData.Variables.Length)
        {
            // The variable is fetched now and captured by the closure, so a later change to Index
            // does not redirect an action that is already built.
            var variable = GameAgent.GlobalData.Variables[Index];

            action.CodedAction = () =>
            {
                if (IsRandomOperation)
                {
                    ExecuteRandom(variable);
                }
                else
                {
                    ExecuteValue(variable, new Variable { Value = Value });
                }
            };
        }

        return action;
    }

    private void ExecuteRandom(Variable variable)
    {
        // The floating-point form is tried first. For example, RandomStart "0.5" and RandomEnd
        // "2.5" take this branch and are parsed with the invariant culture, so a dot is the
        // decimal separator.
        if (Variable.IsFloatingPointFormat(RandomStart) && Variable.IsFloatingPointFormat(RandomEnd))
        {
            var start = Convert.ToSingle(RandomStart, CultureInfo.InvariantCulture);
            var end = Convert.ToSingle(RandomEnd, CultureInfo.InvariantCulture);

            var roll = MathAgent.RandomFloat(start, end);
            ExecuteValue(variable, new Variable { Value = roll.ToString(CultureInfo.InvariantCulture) });
        }
        else if (Variable.IsIntegerFormat(RandomStart) && Variable.IsIntegerFormat(RandomEnd))
        {
            var start = Convert.ToInt32(RandomStart);
            var end = Convert.ToInt32(RandomEnd);

            var roll = MathAgent.RandomInteger(start, end);
            ExecuteValue(variable, new Variable { Value = $"{roll}" });
        }
    }

    private void ExecuteValue(Variable variable, Variable other)
    {
        if (other == null) return;

        // Any Operation value not listed here leaves the variable unchanged.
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

/*
 * Sets one switch, an inclusive range of switches, or a switch whose index is read from an integer
 * variable, in local or global storage. The new value comes, in order of priority, from an operand
 * switch, from a random draw, or from the fixed Value. Execute validates the target table and
 * picks the value source, ApplyToIndeces resolves which slots to write, and GetOperandSwitchValue
 * reads the operand with bounds checks.
 */
#nullable enable

using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Data
{
    [JsonTypeRegistry(typeof(SwitchCommand), typeof(Command))]
    public class SwitchCommand : DataCommand, ISystemCommand
    {
        #region Fields

        bool random;
        bool value;

        #endregion

        #region Properties

        public bool Random { get => random; set => UpdateProperty(ref random, value); }

        public bool Value { get => value; set => UpdateProperty(ref this.value, value); }

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Change Switch";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Change Switch";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SwitchOrder;

        #endregion

        #region Overriden methods

        public override void Execute(object? parameter)
        {
            var switches = IsLocal ? GetLocalSwitches(parameter as ILocalDataSource) : GetGlobalSwitches();

            // Also catches a local target with no source, because that yields an empty array. In
            // reference mode Index names the variable holding the index; ApplyToIndeces checks both.
            if (switches == null || switches.Length == 0 || (!IsReference && (Index < 0 || Index >= switches.Length)))
                return;

            if (OperandGlobalIndex.HasValue || OperandLocalIndex.HasValue)
            {
                // The global operand index wins if both are set; -1 cannot occur here because this
                // branch requires one of them.
                bool? operandValue = GetOperandSwitchValue(parameter as ILocalDataSource, OperandGlobalIndex.HasValue ? OperandGlobalIndex.Value : OperandLocalIndex.HasValue ? OperandLocalIndex.Value : -1);

                // An operand index out of range gives null, and the command then does nothing.
                if (operandValue != null)
                {
                    // The operand is read once, so every switch in a range gets the same value.
                    ApplyToIndeces(switches, parameter as ILocalDataSource, () => operandValue.Value);
                }
            }
            else if (Random)
            {
                // The callback runs per slot, so each switch in a range gets its own random value.
                ApplyToIndeces(switches, parameter as ILocalDataSource, () => MathAgent.RandomBool());
            }
            else
            {
                ApplyToIndeces(switches, parameter as ILocalDataSource, () => Value);
            }
        }
        #endregion

        #region Methods

        protected void ApplyToIndeces(bool[] switches, ILocalDataSource? localDataSource, Func<bool> callback)
        {
            if (IsReference)
            {
                Variable? referenceTo = null;

                // In reference mode Index addresses a variable, not a switch: with Index 5 and
                // that variable holding 3, switch 3 is written. A null local source makes the
                // comparison false.
                if (IsReferenceLocal && Index >= 0 && Index < localDataSource?.Variables.Length)
                {
                    referenceTo = localDataSource.Variables[Index];
                }
                else if (IsReferenceGlobal && Index >= 0 && Index < GameAgent.GlobalData.Variables.Length)
                {
                    referenceTo = GameAgent.GlobalData.Variables[Index];
                }

                // Non-integer or out-of-range contents of the reference variable write nothing.
                if (referenceTo != null && referenceTo.IsInteger && referenceTo.AsInteger >= 0 && referenceTo.AsInteger < switches?.Length)
                {
                    switches[referenceTo.AsInteger] = callback();
                }
            }
            else if (IndexEnd.HasValue)
            {
                // Stops at IndexEnd or at the end of the table: Index 2, IndexEnd 9 and four
                // switches write slots 2 and 3; an IndexEnd below Index writes none.
                for (int index = Index; index <= IndexEnd.Value && index < switches.Length; index++)
                {
                    switches[index] = callback();
                }
            }
            else
            {
                // Execute has already checked that Index is in range for this path.
                switches[Index] = callback();
            }
        }

        /// <summary>
        /// Reads the global operand switch when a global operand is set, otherwise the local one.
        /// </summary>
        protected bool? GetOperandSwitchValue(ILocalDataSource? localDataSource, int index)
        {
            if (OperandGlobalIndex.HasValue && index >= 0 && index < GameAgent.GlobalData.Switches.Length)
            {
                return GameAgent.GlobalData.Switches[index];
            }
            else if (OperandLocalIndex.HasValue && localDataSource != null && index >= 0 && index < localDataSource.Switches.Length)
            {
                return localDataSource.Switches[index];
            }
            else return null;
        }

        protected bool[] GetGlobalSwitches() => GameAgent.GlobalData.Switches;

        protected bool[] GetLocalSwitches(ILocalDataSource? dataSource) => dataSource?.Switches ?? Array.Empty<bool>();

        #endregion
    }
}

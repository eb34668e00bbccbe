/*
 * Changes one variable, an inclusive range, or a variable addressed through another integer
 * variable, in local or global storage, by setting, adding, subtracting, multiplying, dividing or
 * taking the modulus. The operand comes from another variable, a random value between RandomStart
 * and RandomEnd, or the constant Value, in that order of priority. Value is parsed once when
 * assigned into a cached float or integer, and ExecuteValue picks the typed overload of the
 * Variable operations from that cache. The operand and random paths wrap their input in a Variable
 * and share ExecuteWithVariable, and every path writes through ApplyToIndeces.
 */
#nullable enable

using System;
using System.Globalization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Data
{
    [JsonTypeRegistry(typeof(VariableCommand), typeof(Command))]
    public class VariableCommand : DataCommand, ISystemCommand
    {
        #region Fields

        Operation operation;

        /// <summary>
        /// Bounds for a random operand, as text; the random path runs only when both are non-empty.
        /// </summary>
        string randomEnd;
        string randomStart;

        string value;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigning Value through its setter fills the numeric cache, so a new command starts as
        /// Set with integer 0.
        /// </summary>
        public VariableCommand() : base()
        {
            Operation = Operation.Set;
            Value = "0";
        }

        #endregion

        #region Public properties

        public Operation Operation { get => operation; set => UpdateProperty(ref operation, value); }

        public string RandomEnd { get => randomEnd; set => UpdateProperty(ref randomEnd, value); }

        public string RandomStart { get => randomStart; set => UpdateProperty(ref randomStart, value); }

        public string Value
        {
            get => value;
            set
            {
                // Identical text skips both the re-parse and the change notification.
                if (this.value == value)
                    return;

                this.value = value;

                // The cache is refreshed before listeners are notified, so they read matching
                // typed values.
                CacheConcreteValue();

                RaisePropertyChanged(nameof(Value));
            }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Parsed form of Value when it contains a dot and reads as an invariant-culture float;
        /// otherwise null.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public float? ValueAsFloatingPoint { get; private set; } = null;

        /// <summary>
        /// Parsed form of Value when it is not a float and reads as an int; at most one of the two
        /// caches is non-null.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public int? ValueAsInteger { get; private set; } = null;

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Change Variable";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Change Variable";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => VariableOrder;

        #endregion

        #region Methods

        public override void Execute(object? parameter)
        {
            Variable[] variables = IsLocal ? GetLocalVariables(parameter as ILocalDataSource) : GetGlobalVariables();

            // Empty tables end the command, and a direct Index must fit the table, while reference
            // mode checks its own indices in ApplyToIndeces.
            if (variables == null || variables.Length == 0 || (!IsReference && (Index < 0 || Index >= variables.Length)))
                return;

            if (OperandGlobalIndex.HasValue || OperandLocalIndex.HasValue)
            {
                ExecuteWithOperandIndex(variables, parameter as ILocalDataSource);
            }
            else if (!string.IsNullOrEmpty(RandomStart) && !string.IsNullOrEmpty(RandomEnd))
            {
                // A random operand needs both bounds; if only one is given, the constant Value is
                // used instead.
                ExecuteRandom(variables, parameter as ILocalDataSource);
            }
            else
            {
                ExecuteValue(variables, parameter as ILocalDataSource);
            }
        }

        /// <summary>
        /// Resolves which variables the command touches and calls callback on each, in reference,
        /// range or single-index mode.
        /// </summary>
        protected void ApplyToIndeces(Variable[] variables, ILocalDataSource? localDataSource, Action<Variable> callback)
        {
            if (IsReference)
            {
                Variable? referenceTo = null;

                // Reference mode: Index names the variable holding the target index, so Index 4
                // with variable 4 holding 7 changes variable 7 of the target table, and the
                // reference variable may live in the other scope.
                if (IsReferenceLocal && Index >= 0 && Index < localDataSource?.Variables.Length)
                {
                    referenceTo = localDataSource.Variables[Index];
                }
                else if (IsReferenceGlobal && Index >= 0 && Index < GameAgent.GlobalData.Variables.Length)
                {
                    referenceTo = GameAgent.GlobalData.Variables[Index];
                }

                // The referenced value must be an integer within the target table; otherwise
                // nothing changes.
                if (referenceTo != null && referenceTo.IsInteger && referenceTo.AsInteger >= 0 && referenceTo.AsInteger < variables?.Length)
                {
                    callback(variables[referenceTo.AsInteger]);
                }
            }
            else if (IndexEnd.HasValue)
            {
                // Inclusive range clipped to the table: Index 1 and IndexEnd 5 over three
                // variables touch 1 and 2; an IndexEnd below Index touches none.
                for (int index = Index; index <= IndexEnd.Value && index < variables.Length; index++)
                {
                    callback(variables[index]);
                }
            }
            else
            {
                callback(variables[Index]);
            }
        }

        protected virtual void CacheConcreteValue()
        {
            ValueAsFloatingPoint = null;
            ValueAsInteger = null;

            // A dot is required before float parsing, so "2.5" caches float 2.5, "7" caches
            // integer 7, and text such as "abc" leaves both null and is applied as a string.
            if (Value.Contains(".") && float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float floatingPoint))
            {
                ValueAsFloatingPoint = floatingPoint;
            }
            else if (int.TryParse(Value, out int integer))
            {
                ValueAsInteger = integer;
            }
        }

        protected void ExecuteWithOperandIndex(Variable[] variables, ILocalDataSource? localDataSource)
        {
            Variable? other = null;

            // The global operand takes priority over the local one; an operand index out of range
            // leaves other null, and nothing changes.
            if (OperandGlobalIndex.HasValue)
            {
                other = GetGlobalVariable(OperandGlobalIndex.Value);
            }
            else if (OperandLocalIndex.HasValue)
            {
                other = GetLocalVariable(localDataSource, OperandLocalIndex.Value);
            }

            if (other != null)
            {
                ExecuteWithVariable(variables, localDataSource, other);
            }
        }

        protected void ExecuteRandom(Variable[] variables, ILocalDataSource? localDataSource)
        {
            // Both bounds must pass the same format check; if neither the float test nor the
            // integer test holds for both, nothing changes.
            if (Variable.IsFloatingPointFormat(RandomStart) && Variable.IsFloatingPointFormat(RandomEnd))
            {
                float start = Convert.ToSingle(RandomStart, CultureInfo.InvariantCulture);
                float end = Convert.ToSingle(RandomEnd, CultureInfo.InvariantCulture);

                // The value is drawn once, so every variable in a range receives the same number.
                float result = MathAgent.RandomFloat(start, end);

                // The result is wrapped in a temporary Variable so the random value goes through
                // the same operations as a variable operand.
                ExecuteWithVariable(variables, localDataSource, new Variable { Value = result.ToString(CultureInfo.InvariantCulture) });
            }
            else if (Variable.IsIntegerFormat(RandomStart) && Variable.IsIntegerFormat(RandomEnd))
            {
                int start = Convert.ToInt32(RandomStart);
                int end = Convert.ToInt32(RandomEnd);

                int result = MathAgent.RandomInteger(start, end);

                ExecuteWithVariable(variables, localDataSource, new Variable { Value = $"{result}" });
            }
        }

        protected void ExecuteValue(Variable[] variables, ILocalDataSource? localDataSource)
        {
            // The cached float selects the float overloads; the integer cache is checked only when
            // no float was parsed.
            if (ValueAsFloatingPoint != null)
            {
                switch (Operation)
                {
                    case Operation.Set:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Set(ValueAsFloatingPoint.Value));
                        break;

                    case Operation.Add:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Add(ValueAsFloatingPoint.Value));
                        break;

                    case Operation.Subtract:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Subtract(ValueAsFloatingPoint.Value));
                        break;

                    case Operation.Multiply:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Multiply(ValueAsFloatingPoint.Value));
                        break;

                    case Operation.Divide:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Divide(ValueAsFloatingPoint.Value));
                        break;

                    case Operation.Modulus:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Modulus(ValueAsFloatingPoint.Value));
                        break;
                }
            }
            else if (ValueAsInteger != null)
            {
                switch (Operation)
                {
                    case Operation.Set:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Set(ValueAsInteger.Value));
                        break;

                    case Operation.Add:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Add(ValueAsInteger.Value));
                        break;

                    case Operation.Subtract:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Subtract(ValueAsInteger.Value));
                        break;

                    case Operation.Multiply:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Multiply(ValueAsInteger.Value));
                        break;

                    case Operation.Divide:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Divide(ValueAsInteger.Value));
                        break;

                    case Operation.Modulus:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Modulus(ValueAsInteger.Value));
                        break;
                }
            }
            else
            {
                // A non-numeric Value supports only Set, Add and Subtract; the other operations
                // leave variables unchanged.
                switch (Operation)
                {
                    case Operation.Set:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Set(Value));
                        break;

                    case Operation.Add:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Add(Value));
                        break;

                    case Operation.Subtract:
                        ApplyToIndeces(variables, localDataSource, (v) => v.Subtract(Value));
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by the operand and random paths, and supports all six operations, unlike text
        /// values.
        /// </summary>
        void ExecuteWithVariable(Variable[] variables, ILocalDataSource? localDataSource, Variable? other)
        {
            if (other == null)
                return;

            // Each case captures other, so every target variable is combined with the same
            // operand.
            switch (Operation)
            {
                case Operation.Set:
                    ApplyToIndeces(variables, localDataSource, (v) => v.Set(other));
                    break;

                case Operation.Add:
                    ApplyToIndeces(variables, localDataSource, (v) => v.Add(other));
                    break;

                case Operation.Subtract:
                    ApplyToIndeces(variables, localDataSource, (v) => v.Subtract(other));
                    break;

                case Operation.Multiply:
                    ApplyToIndeces(variables, localDataSource, (v) => v.Multiply(other));
                    break;

                case Operation.Divide:
                    ApplyToIndeces(variables, localDataSource, (v) => v.Divide(other));
                    break;

                case Operation.Modulus:
                    ApplyToIndeces(variables, localDataSource, (v) => v.Modulus(other));
                    break;
            }
        }

        #endregion
    }
}

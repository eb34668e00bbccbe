using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace BELTEZA.Game.Shared.Models.Scripts.Conditions
{
    /// <summary>
    /// Compares the variable chosen by GetVariable against either the fixed Value or another
    /// variable. The first variable's own type selects float, integer or string comparison.
    /// </summary>
    public abstract class VariableCondition : Condition
    {
        #region Fields

        private string value;

        #endregion
        #region Properties

        /// <summary>
        /// Parsed from Value by CacheConcreteValue; at most one of this and AsInteger is non-null.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float? AsFloatingPoint { get; private set; }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int? AsInteger { get; private set; }
    
        /// <summary>
        /// Gets or sets the comparison global variable index.
        /// </summary>
        public int? ComparisonGlobalVariableIndex { get; set; }

        /// <summary>
        /// Gets or sets the comparison local variable index.
        /// </summary>
        public int? ComparisonLocalVariableIndex { get; set; }
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index { get; set; } = -1;

        /// <summary>
        /// Gets or sets the operand.
        /// </summary>
        /// <value>
        /// The operand.
        /// </value>
        public Operand Operand { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value
        {
            get { return value; }
            set
            {
                // Ordinal string equality; an unchanged value skips re-parsing, so AsFloatingPoint
                // and AsInteger only change when the text does.
                if (this.value == value) return;
                this.value = value;
                CacheConcreteValue();
            }
        }

        #endregion
        #region Methods

        public override bool Evaluate(object parameter)
        {
            // Order matters: a variable that reports both IsFloatingPoint and IsInteger is
            // compared as a float. A null variable falls through to EvaluateAsString, which
            // returns false.
            if (IsFloatingPointComparison(parameter)) return EvaluateAsFloatingPoint(parameter);
            if (IsIntegerComparison(parameter)) return EvaluateAsInteger(parameter);
            return EvaluateAsString(parameter); 
        }

        protected virtual bool EvaluateAsString(object parameter)
        {
            // Get the first portion of the comparison.
            var variable = GetVariable(parameter);

            // Default the second portion of the comparison as the condition's value.
            var comparison = Value;

            // Check to see if the comparison variable is explicitly set on at the condition level.
            if (ComparisonGlobalVariableIndex.HasValue)
            {
                // The global comparison index takes precedence; the local one is consulted only
                // when no global index is set.
                var comparisonVariable = GetGlobalVariable((int)ComparisonGlobalVariableIndex);
                if (comparisonVariable == null) return false;
                comparison = comparisonVariable.Value;
            }
            // Check to see if the comparison variable is explicitly set at the condition level.
            else if (ComparisonLocalVariableIndex.HasValue)
            {
                var comparisonVariable = GetLocalVariable(parameter, (int)ComparisonLocalVariableIndex);
                if (comparisonVariable == null) return false;
                comparison = comparisonVariable.Value;
            }

            // Return the evaluated value.
            return (variable != null) ?
                variable.Value.Evaluate(Operand, comparison) :
                false;
        }

        protected virtual bool EvaluateAsFloatingPoint(object parameter)
        {
            // Get the first portion of the comparison.
            var variable = GetVariable(parameter);

            // Default the second portion of the comparison as the condition's value.
            var comparison = Value;

            // Check to see if the comparison variable is explicitly set on at the condition level.
            if (ComparisonGlobalVariableIndex.HasValue)
            {
                var comparisonVariable = GetGlobalVariable((int)ComparisonGlobalVariableIndex);
                if (comparisonVariable == null) return false;
                comparison = comparisonVariable.Value;
            }
            // Check to see if the comparison variable is explicitly set at the condition level.
            else if (ComparisonLocalVariableIndex.HasValue)
            {
                var comparisonVariable = GetLocalVariable(parameter, (int)ComparisonLocalVariableIndex);
                if (comparisonVariable == null) return false;
                comparison = comparisonVariable.Value;
            }

            // Return the evaluated value.
            return (variable != null) ?
                variable.AsFloatingPoint.Evaluate(Operand, comparison) :
                false;
        }

        protected virtual bool EvaluateAsInteger(object parameter)
        {
            // Get the first portion of the comparison.
            var variable = GetVariable(parameter);

            // Default the second portion of the comparison as the condition's value.
            var comparison = Value;

            // Check to see if the comparison variable is explicitly set on at the condition level.
            if (ComparisonGlobalVariableIndex.HasValue)
            {
                var comparisonVariable = GetGlobalVariable((int)ComparisonGlobalVariableIndex);
                if (comparisonVariable == null) return false;
                comparison = comparisonVariable.Value;
            }
            // Check to see if the comparison variable is explicitly set at the condition level.
            else if (ComparisonLocalVariableIndex.HasValue)
            {
                var comparisonVariable = GetLocalVariable(parameter, (int)ComparisonLocalVariableIndex);
                if (comparisonVariable == null) return false;
                comparison = comparisonVariable.Value;
            }

            // Return the evaluated value.
            return (variable != null) ?
                variable.AsInteger.Evaluate(Operand, comparison) :
                false;
        }

        /// <summary>
        /// Returns null when GlobalData is absent or index is out of range, including the default
        /// Index of -1.
        /// </summary>
        protected virtual Variable GetGlobalVariable(int index)
        {
            // Retrieve the global variable.
            if (GameAgent.GlobalData != null && index >= 0 && index < GameAgent.GlobalData.Variables.Length)
            {
                return GameAgent.GlobalData.Variables[index];
            }

            return null;
        }

        protected virtual Variable GetLocalVariable(object parameter, int index)
        {
            // A null parameter, or one that is not an ILocalDataSource, yields null rather than an
            // exception.
            var parameterSource = parameter as ILocalDataSource;

            if (parameterSource != null && index >= 0 && index < parameterSource.Variables.Length)
            {
                return parameterSource.Variables[index];
            }

            return null;
        }

        protected abstract Variable GetVariable(object parameter);

        /// <summary>
        /// Both caches are cleared first, so a value matching neither format leaves no number from
        /// the previous value. Float format is tested first, so a value passing both checks is
        /// cached only as AsFloatingPoint.
        /// </summary>
        protected virtual void CacheConcreteValue()
        {
            AsFloatingPoint = null;
            AsInteger = null;

            if (Variable.IsFloatingPointFormat(Value))
            {
                // Stored values use a dot as the decimal separator on every machine.
                AsFloatingPoint = Convert.ToSingle(Value, CultureInfo.InvariantCulture);
            }
            else if (Variable.IsIntegerFormat(Value))
            {
                AsInteger = Convert.ToInt32(Value);
            }
        }

        private bool IsFloatingPointComparison(object parameter)
        {
            // A null variable counts as neither float nor integer.
            return GetVariable(parameter)?.IsFloatingPoint ?? false;
        }

        private bool IsIntegerComparison(object parameter)
        {
            return GetVariable(parameter)?.IsInteger ?? false;
        }
        #endregion
    }

    [JsonTypeRegistry(typeof(GlobalVariableCondition), typeof(Condition), typeof(VariableCondition))]
    public class GlobalVariableCondition : VariableCondition
    {
        #region Properties

        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <value>
        /// The condition name.
        /// </value>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name { get { return "Global Variable"; } }
        
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder { get { return 10; } }

        #endregion

        #region Methods

        /// <summary>
        /// The parameter is ignored; the variable comes from the global store by Index.
        /// </summary>
        protected override Variable GetVariable(object parameter)
        {
            return GetGlobalVariable(Index);
        }
        #endregion
    }

    [JsonTypeRegistry(typeof(LocalVariableCondition), typeof(Condition), typeof(VariableCondition))]
    public class LocalVariableCondition : VariableCondition, ILocalDataCondition
    {
        #region Properties

        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <value>
        /// The condition name.
        /// </value>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name { get { return "Local Variable"; } }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder { get { return 11; } }
        #endregion

        #region Methods

        protected override Variable GetVariable(object parameter)
        {
            // Returns null unless parameter is an ILocalDataSource with a variable at Index.
            return GetLocalVariable(parameter, Index);
        }
        #endregion
    }

    [JsonTypeRegistry(typeof(RandomVariableCondition), typeof(Condition), typeof(VariableCondition))]
    public class RandomVariableCondition : VariableCondition
    {
        #region Fields
        /// <summary>
        /// Default range is 0 to 100. Nothing keeps MinimumValue below MaximumValue; GetVariable
        /// orders the two itself.
        /// </summary>
        private int maximumValue = 100;

        private int minimumValue = 0;

        /// <summary>
        /// Reused for every draw instead of allocating a new Variable.
        /// </summary>
        private Variable variable = new Variable();

        #endregion
        #region Properties

        public int MaximumValue
        {
            get { return maximumValue; }
            set { this.UpdateProperty(ref maximumValue, value); }
        }

        public int MinimumValue
        {
            get { return minimumValue; }
            set { this.UpdateProperty(ref minimumValue, value); }
        }

        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <value>
        /// The condition name.
        /// </value>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name { get { return "Random Value"; } }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder { get { return 12; } }

        #endregion
        #region Methods

        protected override Variable GetVariable(object parameter)
        {
            // Min and Max let the bounds be given in either order, so 100 and 0 give the same
            // range as 0 and 100. Each call draws a new number into the one shared Variable, and
            // Evaluate calls GetVariable up to three times per evaluation.
            variable.Set(MathAgent.RandomInteger(Math.Min(MinimumValue, MaximumValue), Math.Max(MinimumValue, MaximumValue)));
            return variable;
        }
        #endregion
    }
}

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Globalization;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements
{
    /// <summary>
    ///     Defines a battle reward element for defining a global variable (or variables) at the conclusion of battle.
    /// </summary>
    [JsonTypeRegistry(typeof(GlobalVariableBattleRewardElement), typeof(BattleRewardElement))]
    public class GlobalVariableBattleRewardElement : BattleRewardElement
    {
        #region Public Properties

        /// <summary>
        ///     Gets/sets the index of the global variable to change.
        /// </summary>
        public int Index
        {
            get => index;
            set => UpdateProperty(ref index, value);
        }
        
        /// <summary>
        ///     Gets/sets the operation.
        /// </summary>
        public Operation Operation
        {
            get => operation;
            set => UpdateProperty(ref operation, value);
        }

        /// <summary>
        ///     Gets/sets whether or not to use a random value for the global variable.
        /// </summary>
        public bool Random
        {
            get => random;
            set => UpdateProperty(ref random, value);
        }

        /// <summary>
        ///     Gets/sets the random end for this variable.
        /// </summary>
        public string RandomEnd
        {
            get => randomEnd;
            set => UpdateProperty(ref randomEnd, value);
        }

        /// <summary>
        ///     Gets/sets the random start for this variable.
        /// </summary>
        public string RandomStart
        {
            get => randomStart;
            set => UpdateProperty(ref randomStart, value);
        }

        /// <summary>
        ///     Gets/sets the value for the global variable.
        /// </summary>
        public string Value
        {
            get => value;
            set
            {
                // The equality check skips reparsing when the same text is assigned again. This
                // setter raises no change notice, unlike the other properties.
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                CacheConcreteValue();
            }
        }

        /// <summary>
        ///     Gets the value as a floating point.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float? ValueAsFloatingPoint
        {
            get; private set;
        }

        /// <summary>
        ///     Gets the value as an integer.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int? ValueAsInteger
        {
            get; private set;
        }

        /// <summary>
        ///     Gets the name of this battle reward element.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name
        {
            get => "Global Variable";
        }

        #endregion

        #region Private Fields

        private int index;
        private Operation operation;
        private bool random;
        private string randomEnd;
        private string randomStart;
        /// <summary>
        /// The default of "0" means the cached forms start null until Value is set, so an untouched
        /// element falls back to the string path.
        /// </summary>
        private string value = "0";

        #endregion

        #region Public Functions

        /// <summary>
        ///     Executes this global variable battle reward element.
        /// </summary>
        public override void Execute()
        {
            if (Index >= 0 && Index < GameAgent.GlobalData.Variables.Length)
            {
                Variable variable = GameAgent.GlobalData.Variables[Index];
                if (Random)
                {
                    // The random result overwrites the cached value, so Value is no longer what is
                    // applied afterward; if either bound is in neither format the current cache is
                    // kept as it is.
                    SetupRandom();
                }
                HandleOperation(variable);
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        ///     Handles the operation for this battle reward element.
        /// </summary>
        /// <param name="variable">The variable to manipulate.</param>
        private void HandleOperation(Variable variable)
        {
            // Is the value as a floating point?
            if (ValueAsFloatingPoint is not null)
            {
                // Handle setting a variable from this value
                switch (Operation)
                {
                    case Operation.Set:
                        variable.Set(ValueAsFloatingPoint.Value);
                        break;
                    case Operation.Add:
                        variable.Add(ValueAsFloatingPoint.Value);
                        break;
                    case Operation.Subtract:
                        variable.Subtract(ValueAsFloatingPoint.Value);
                        break;
                    case Operation.Multiply:
                        variable.Multiply(ValueAsFloatingPoint.Value);
                        break;
                    case Operation.Divide:
                        variable.Divide(ValueAsFloatingPoint.Value);
                        break;
                    case Operation.Modulus:
                        variable.Modulus(ValueAsFloatingPoint.Value);
                        break;
                }
            }
            else if (ValueAsInteger is not null)
            {
                // Handle setting a variable from this integer
                switch (Operation)
                {
                    case Operation.Set:
                        variable.Set(ValueAsInteger.Value);
                        break;
                    case Operation.Add:
                        variable.Add(ValueAsInteger.Value);
                        break;
                    case Operation.Subtract:
                        variable.Subtract(ValueAsInteger.Value);
                        break;
                    case Operation.Multiply:
                        variable.Multiply(ValueAsInteger.Value);
                        break;
                    case Operation.Divide:
                        variable.Divide(ValueAsInteger.Value);
                        break;
                    case Operation.Modulus:
                        variable.Modulus(ValueAsInteger.Value);
                        break;
                }
            }
            else
            {
                // Handle setting a variable from this string format value
                switch (Operation)
                {
                    case Operation.Set:
                        variable.Set(Value);
                        break;
                    case Operation.Add:
                        variable.Add(Value);
                        break;
                    case Operation.Subtract:
                        variable.Subtract(Value);
                        break;
                }
            }
        }

        /// <summary>
        ///     Sets up the start/end for random variables.
        /// </summary>
        private void SetupRandom()
        {
            if (Variable.IsFloatingPointFormat(RandomStart) && Variable.IsFloatingPointFormat(RandomEnd))
            {
                // Float bounds are tried first, so "1.5" to "3" takes the float branch only if
                // both strings pass the float format check.
                float start = Convert.ToSingle(RandomStart, CultureInfo.InvariantCulture);
                float end = Convert.ToSingle(RandomEnd, CultureInfo.InvariantCulture);
                ValueAsFloatingPoint = MathAgent.RandomFloat(start, end);
            }
            else if (Variable.IsIntegerFormat(RandomStart) && Variable.IsIntegerFormat(RandomEnd))
            {
                int start = Convert.ToInt32(RandomStart);
                int end = Convert.ToInt32(RandomEnd);
                ValueAsFloatingPoint = null;
                ValueAsInteger = MathAgent.RandomInteger(start, end);
            }
        }

        /// <summary>
        ///     Caches the concrete value of this battle reward element if possible, so repetitive string parsing doesn't occur.
        /// </summary>
        private void CacheConcreteValue()
        {
            // Both caches are cleared first so a value switching between float and integer never
            // leaves a stale counterpart behind.
            ValueAsFloatingPoint = null;
            ValueAsInteger = null;
            // A decimal point is required for the float path, so "3" is cached as the integer 3
            // and "3.0" as the float 3.0; text that parses as neither leaves both caches null.
            if (Value.Contains(".") && float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float fValue))
            {
                ValueAsFloatingPoint = fValue;
            }
            else if (int.TryParse(Value, out int iValue))
            {
                ValueAsInteger = iValue;
            }
        }

        #endregion
    }
}

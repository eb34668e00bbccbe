using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Globalization;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// A string value that is either a literal or a lookup into the local or global variable array.
    /// Its three Is flags are kept mutually exclusive by their setters.
    /// </summary>
    public class VariableOrValue : Observable
    {
        private bool isGlobalVariable;

        /// <summary>
        /// Indicates that the value represents a local variable.
        /// </summary>
        private bool isLocalVariable;

        /// <summary>
        /// Indicates that the value represents an actual static value.
        /// </summary>
        private bool isValue = true;

        /// <summary>
        /// A placeholder "value" containing multiple possible values.
        /// </summary>
        private string value;

        /// <summary>
        /// The index of the variable from the <see cref="Game.GlobalVariables"/> or <see cref="Environment.LocalVariables"/>.
        /// </summary>
        private int variableIndex;

        /// <summary>
        /// Gets the value as a floating point number.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float AsFloatingPoint
        {
            get
            {
                // A failed parse leaves the result at 0, so non-numeric or empty text reads as 0.
                // A dot is the decimal separator; text that only the current culture reads, such
                // as "0,5" written on a comma-decimal machine, is read with that culture.
                if (!float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float floatingPointValue))
                    float.TryParse(Value, out floatingPointValue);

                return floatingPointValue;
            }
        }

        /// <summary>
        /// Gets the value as an integer.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int AsInteger
        {
            get
            {
                // The cast truncates toward zero, so "2.9" becomes 2 and "-2.9" becomes -2.
                return (int) AsFloatingPoint;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this value represents a global variable.
        /// </summary>
        /// <value>
        ///   <see langword="true"/> if this instance represents a global variable; otherwise, <see langword="false"/>.
        /// </value>
        /// <remarks>
        /// When set to <see langword="true"/> <see cref="IsLocalVariable"/> and <see cref="IsValue"/> will be set to <see langword="false"/>.
        /// </remarks>
        public bool IsGlobalVariable
        {
            get => isGlobalVariable;
            set
            {
                // The other flags are cleared only when this flag actually changes to true.
                // Clearing them re-enters their setters, but they set false and do not cascade
                // back.
                if (this.UpdateProperty(ref isGlobalVariable, value))
                {
                    if (IsGlobalVariable)
                    {
                        IsLocalVariable = IsValue = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this value represents a local variable.
        /// </summary>
        /// <value>
        ///   <see langword="true"/> if this instance represents a local variable; otherwise, <see langword="false"/>.
        /// </value>
        /// <remarks>
        /// When set to <see langword="true"/> <see cref="IsGlobalVariable"/> and <see cref="IsValue"/> will be set to <see langword="false"/>.
        /// </remarks>
        public bool IsLocalVariable
        {
            get => isLocalVariable;
            set
            {
                if (this.UpdateProperty(ref isLocalVariable, value))
                {
                    if (IsLocalVariable)
                    {
                        IsGlobalVariable = IsValue = false;
                    }
                }
            }
        }

        public bool IsValue
        {
            get => isValue;
            set
            {
                if (this.UpdateProperty(ref isValue, value))
                {
                    if (IsValue)
                    {
                        IsGlobalVariable = IsLocalVariable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the value when <see cref="IsValue"/> is <see langword="true"/>.
        /// </summary>
        public string Value
        {
            get => value;
            set => this.UpdateProperty(ref this.value, value);
        }

        /// <summary>
        /// Gets or sets the index of the variable from the <see cref="Game.GlobalVariables"/> or <see cref="Environment.LocalVariables"/>.
        /// </summary>
        public int VariableIndex
        {
            get => variableIndex;
            set => this.UpdateProperty(ref variableIndex, value);
        }

        /// <summary>
        /// Gets the value as an integer using a specified collection of local variables and global variables.
        /// </summary>
        /// <param name="localVariables">A collection of local variables.</param>
        /// <param name="globalVariables">A collection of global variables.</param>
        /// <returns>The value of the variable, or <c>0</c> if a variable was not found.</returns>
        public int EvaluateInteger(Variable[] localVariables, Variable[] globalVariables)
        {
            // An empty literal falls through to the variable lookup instead of returning 0.
            // Because IsValue clears both variable flags, that lookup then returns null and the
            // result is 0.
            if (IsValue && !string.IsNullOrEmpty(Value))
            {
                return AsInteger;
            }

            return GetVariable(localVariables, globalVariables)?.AsInteger ?? 0;
        }

        /// <summary>
        /// Gets the value as a floating point number using a specified collection of local variables and global variables.
        /// </summary>
        /// <param name="localVariables">A collection of local variables.</param>
        /// <param name="globalVariables">A collection of global variables.</param>
        /// <returns>The value of the variable, or <c>0</c> if a variable was not found.</returns>
        public float EvaluateFloatingPoint(Variable[] localVariables, Variable[] globalVariables)
        {
            if (IsValue && !string.IsNullOrEmpty(Value))
            {
                return AsFloatingPoint;
            }

            return GetVariable(localVariables, globalVariables)?.AsFloatingPoint ?? 0;
        }

        /// <summary>
        /// Gets the value as a string using a specified collection of local variables and global variables.
        /// </summary>
        /// <param name="localVariables">A collection of local variables.</param>
        /// <param name="globalVariables">A collection of global variables.</param>
        /// <returns>The value of the variable, or an empty string if a variable was not found.</returns>
        public string EvaluateString(Variable[] localVariables, Variable[] globalVariables)
        {
            // Unlike the numeric versions, an empty string literal is returned as it is; only a
            // null value falls through to the lookup.
            if (IsValue && Value != null)
            {
                return Value;
            }

            return GetVariable(localVariables, globalVariables)?.Value ?? string.Empty;
        }

        /// <summary>
        /// Gets the value of the variable based on the <see cref="IsValue"/>, <see cref="IsLocalVariable"/>, <see cref="IsGlobalVariable"/> and <see cref="VariableIndex"/>.
        /// </summary>
        /// <param name="localVariables">The local variables from the <see cref="Script"/>.</param>
        /// <param name="globalVariables">The global variables from the <see cref="Game.GlobalVariables"/>.</param>
        public Variable GetVariable(Variable[] localVariables, Variable[] globalVariables)
        {
            // Global is tried before local. A null array or an out-of-range index gives null.
            if (IsGlobalVariable && globalVariables != null && VariableIndex >= 0 && VariableIndex < globalVariables.Length)
            {
                return globalVariables[VariableIndex];
            }

            if (IsLocalVariable && localVariables != null && VariableIndex >= 0 && VariableIndex < localVariables.Length)
            {
                return localVariables[VariableIndex];
            }

            return null;
        }
        
        /// <summary>
        /// Implicitly convert the <see cref="int"/> value to an instance of <see cref="VariableOrValue"/>.
        /// </summary>
        public static implicit operator VariableOrValue(int value)
        {
            return new VariableOrValue { Value = $"{value}" };
        }
        
        /// <summary>
        /// Implicitly convert the <see cref="float"/> value to an instance of <see cref="VariableOrValue"/>.
        /// </summary>
        public static implicit operator VariableOrValue(float value)
        {
            // The float is written with a dot as the decimal separator, as AsFloatingPoint reads it.
            return new VariableOrValue { Value = value.ToString(CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// Implicitly convert the <see cref="string"/> value to an instance of <see cref="VariableOrValue"/>.
        /// </summary>
        public static implicit operator VariableOrValue(string value)
        {
            return new VariableOrValue { Value = value };
        }
    }
}

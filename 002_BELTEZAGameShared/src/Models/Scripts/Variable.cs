using Newtonsoft.Json;
using System;
using System.Globalization;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// A script variable. The value is always held as text; its format decides how it is read:
    /// text with a "." that parses as a number is a floating point number, text that parses as a
    /// whole number is an integer, anything else is a plain string. Numbers are written and read
    /// with the invariant culture.
    /// </summary>
    public class Variable : Observable
    {
        #region Fields

        private string value = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value as a floating point number; text that is not a number reads as 0.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float AsFloatingPoint => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float floatingPoint) ? floatingPoint : 0f;

        /// <summary>
        /// Gets the value as an integer. A floating point value is truncated toward zero, so "2.9"
        /// reads as 2; text that is not a number reads as 0.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int AsInteger => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int integer) ? integer : (int)AsFloatingPoint;

        /// <summary>
        /// Gets whether the value is in floating point format.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsFloatingPoint => IsFloatingPointFormat(Value);

        /// <summary>
        /// Gets whether the value is in integer format.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsInteger => IsIntegerFormat(Value);

        /// <summary>
        /// Gets or sets the value as text.
        /// </summary>
        public string Value
        {
            get => value;
            set => UpdateProperty(ref this.value, value);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gets whether the text is a floating point number: it contains a "." and parses as a
        /// number, so "3.0" is one and "3" is not.
        /// </summary>
        public static bool IsFloatingPointFormat(string value)
        {
            return !string.IsNullOrEmpty(value) && value.Contains('.') && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Gets whether the text is a whole number.
        /// </summary>
        public static bool IsIntegerFormat(string value)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Creates a variable holding the text, so a string can be stored where a variable is
        /// expected.
        /// </summary>
        public static implicit operator Variable(string value)
        {
            return new Variable { Value = value };
        }

        /// <summary>
        /// Writes a floating point number so that it stays in floating point format: 3 is written
        /// as "3.0".
        /// </summary>
        private static string FormatFloatingPoint(float value)
        {
            var text = value.ToString(CultureInfo.InvariantCulture);

            return IsIntegerFormat(text) ? text + ".0" : text;
        }

        /// <summary>
        /// Gets whether a floating point number holds a whole number that fits in an integer.
        /// </summary>
        private static bool IsWholeNumber(float value)
        {
            return value == MathF.Floor(value) && value >= int.MinValue && value <= int.MaxValue;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the number. An integer value stays an integer when the number is whole.
        /// </summary>
        public void Add(float value)
        {
            Calculate((int)value, value, IsWholeNumber(value), (a, b) => a + b, (a, b) => a + b);
        }

        /// <summary>
        /// Appends the text.
        /// </summary>
        public void Add(string value)
        {
            Value = Value + value;
        }

        /// <summary>
        /// Adds the other variable's number when both are numbers (or this one is empty);
        /// otherwise appends its text.
        /// </summary>
        public void Add(Variable other)
        {
            if (IsNumericOperand(other))
            {
                Calculate(other.AsInteger, other.AsFloatingPoint, other.IsInteger, (a, b) => a + b, (a, b) => a + b);
            }
            else
            {
                Add(other.Value);
            }
        }

        /// <summary>
        /// Divides by the number. An integer value stays an integer, using integer division, when
        /// the number is whole.
        /// </summary>
        public void Divide(float value)
        {
            Calculate((int)value, value, IsWholeNumber(value), (a, b) => a / b, (a, b) => a / b);
        }

        /// <summary>
        /// Divides by the other variable's number.
        /// </summary>
        public void Divide(Variable other)
        {
            Calculate(other.AsInteger, other.AsFloatingPoint, other.IsInteger, (a, b) => a / b, (a, b) => a / b);
        }

        /// <summary>
        /// Replaces the value with the remainder of dividing by the number.
        /// </summary>
        public void Modulus(float value)
        {
            Calculate((int)value, value, IsWholeNumber(value), (a, b) => a % b, (a, b) => a % b);
        }

        /// <summary>
        /// Replaces the value with the remainder of dividing by the other variable's number.
        /// </summary>
        public void Modulus(Variable other)
        {
            Calculate(other.AsInteger, other.AsFloatingPoint, other.IsInteger, (a, b) => a % b, (a, b) => a % b);
        }

        /// <summary>
        /// Multiplies by the number. An integer value stays an integer when the number is whole.
        /// </summary>
        public void Multiply(float value)
        {
            Calculate((int)value, value, IsWholeNumber(value), (a, b) => a * b, (a, b) => a * b);
        }

        /// <summary>
        /// Multiplies by the other variable's number.
        /// </summary>
        public void Multiply(Variable other)
        {
            Calculate(other.AsInteger, other.AsFloatingPoint, other.IsInteger, (a, b) => a * b, (a, b) => a * b);
        }

        /// <summary>
        /// Sets the value to the floating point number, kept in floating point format.
        /// </summary>
        public void Set(float value)
        {
            Value = FormatFloatingPoint(value);
        }

        /// <summary>
        /// Sets the value to the integer.
        /// </summary>
        public void Set(int value)
        {
            Value = value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the value to the text.
        /// </summary>
        public void Set(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Copies the other variable's value.
        /// </summary>
        public void Set(Variable other)
        {
            Value = other.Value;
        }

        /// <summary>
        /// Subtracts the number. An integer value stays an integer when the number is whole.
        /// </summary>
        public void Subtract(float value)
        {
            Calculate((int)value, value, IsWholeNumber(value), (a, b) => a - b, (a, b) => a - b);
        }

        /// <summary>
        /// Removes every occurrence of the text.
        /// </summary>
        public void Subtract(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Value = Value?.Replace(value, string.Empty);
            }
        }

        /// <summary>
        /// Subtracts the other variable's number when both are numbers (or this one is empty);
        /// otherwise removes its text.
        /// </summary>
        public void Subtract(Variable other)
        {
            if (IsNumericOperand(other))
            {
                Calculate(other.AsInteger, other.AsFloatingPoint, other.IsInteger, (a, b) => a - b, (a, b) => a - b);
            }
            else
            {
                Subtract(other.Value);
            }
        }

        /// <summary>
        /// Applies an arithmetic operation. When this value is not a floating point number and the
        /// operand is whole, the integer operation is used and the result stays an integer;
        /// otherwise the floating point operation is used and the result is a floating point
        /// number. Text that is not a number counts as 0.
        /// </summary>
        private void Calculate(int integerOperand, float floatingPointOperand, bool isIntegerOperand, Func<int, int, int> integerOperation, Func<float, float, float> floatingPointOperation)
        {
            if (!IsFloatingPoint && isIntegerOperand)
            {
                Set(integerOperation(AsInteger, integerOperand));
            }
            else
            {
                Set(floatingPointOperation(AsFloatingPoint, floatingPointOperand));
            }
        }

        /// <summary>
        /// Gets whether adding or subtracting the other variable is arithmetic rather than text:
        /// the other is a number and this one is a number or empty.
        /// </summary>
        private bool IsNumericOperand(Variable other)
        {
            return (other.IsInteger || other.IsFloatingPoint) && (IsInteger || IsFloatingPoint || string.IsNullOrEmpty(Value));
        }

        #endregion
    }
}

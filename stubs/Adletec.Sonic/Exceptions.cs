// Replacement for the Adletec.Sonic formula library, written for this project over NCalc.

namespace Adletec.Sonic
{
    /// <summary>
    /// Thrown when a formula uses a variable that has no value; VariableName is spelled as in the formula.
    /// </summary>
    public class VariableNotDefinedException(string message, string variableName) : Exception(message)
    {
        public string VariableName { get; } = variableName;
    }

    /// <summary>
    /// Thrown when a formula cannot be parsed; the subclasses name the kind of error.
    /// </summary>
    public class ParseException(string message) : Exception(message) { }

    /// <summary>
    /// Thrown when a formula calls a function the evaluator does not know.
    /// </summary>
    public class UnknownFunctionParseException(string message, string functionName) : ParseException(message)
    {
        public string FunctionName { get; } = functionName;
    }

    /// <summary>
    /// Thrown when a number in a formula is malformed, such as "1..2".
    /// </summary>
    public class InvalidFloatingPointNumberParseException(string message) : ParseException(message) { }

    /// <summary>
    /// Thrown when a closing parenthesis has no opening one.
    /// </summary>
    public class MissingLeftParenthesisParseException(string message) : ParseException(message) { }

    /// <summary>
    /// Thrown when an opening parenthesis is never closed.
    /// </summary>
    public class MissingRightParenthesisParseException(string message) : ParseException(message) { }

    /// <summary>
    /// Thrown when an operator lacks one of its operands, such as "1 +".
    /// </summary>
    public class MissingOperandParseException(string message) : ParseException(message) { }

    /// <summary>
    /// Thrown when a function is called with the wrong number of arguments.
    /// </summary>
    public class InvalidArgumentCountParseException(string message) : ParseException(message) { }
}

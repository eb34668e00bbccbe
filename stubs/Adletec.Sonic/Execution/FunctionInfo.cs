// Replacement for the Adletec.Sonic formula library, written for this project over NCalc.

namespace Adletec.Sonic.Execution
{
    /// <summary>
    /// A function the evaluator knows; the delegate's double parameters are the arguments, a single
    /// double[] parameter takes any number of them. Idempotent functions give the same result for
    /// the same arguments.
    /// </summary>
    public sealed record FunctionInfo(string FunctionName, Delegate Function, bool IsIdempotent);

    /// <summary>
    /// A named constant the evaluator knows, such as pi.
    /// </summary>
    public sealed record ConstantInfo(string ConstantName, double Value);
}

// Replacement for the Adletec.Sonic formula library, written for this project over NCalc:
// NCalc parses and evaluates, this layer keeps the builder, the double-only semantics,
// '^' as power and the exception types the callers catch.

using Adletec.Sonic.Execution;
using NCalc;
using NCalc.Exceptions;
using NCalc.Handlers;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;

namespace Adletec.Sonic
{
    /// <summary>
    /// Collects the functions, constants and options of an <see cref="Evaluator"/>.
    /// </summary>
    public sealed class EvaluatorBuilder
    {
        #region Fields

        private readonly List<FunctionInfo> functions = new();
        private bool defaultConstants;
        private bool defaultFunctions;
        private bool caseSensitive = true;
        private CultureInfo culture = CultureInfo.CurrentCulture;

        #endregion

        #region Methods

        /// <summary>
        /// Registers a function; its double parameters are the arguments, a single double[]
        /// parameter takes any number of them. It replaces a default function of the same name.
        /// </summary>
        public EvaluatorBuilder AddFunction(string name, Delegate function, bool isIdempotent) { functions.Add(new FunctionInfo(name, function, isIdempotent)); return this; }

        /// <summary>
        /// Makes the constants pi and e available.
        /// </summary>
        public EvaluatorBuilder EnableDefaultConstants() { defaultConstants = true; return this; }

        /// <summary>
        /// Makes the usual math functions (sin, sqrt, max, round, ...) available.
        /// </summary>
        public EvaluatorBuilder EnableDefaultFunctions() { defaultFunctions = true; return this; }

        /// <summary>
        /// Matches variable, constant and function names regardless of case.
        /// </summary>
        public EvaluatorBuilder DisableCaseSensitivity() { caseSensitive = false; return this; }

        /// <summary>
        /// Sets the culture used to read numbers in formulas.
        /// </summary>
        public EvaluatorBuilder UseCulture(CultureInfo cultureInfo) { culture = cultureInfo; return this; }

        /// <summary>
        /// Creates the evaluator.
        /// </summary>
        public Evaluator Build()
        {
            var comparer = caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            var constants = new Dictionary<string, ConstantInfo>(comparer);
            var allFunctions = new Dictionary<string, FunctionInfo>(comparer);

            if (defaultConstants)
            {
                constants["pi"] = new ConstantInfo("pi", Math.PI);
                constants["e"] = new ConstantInfo("e", Math.E);
            }

            foreach (var function in (defaultFunctions ? Evaluator.DefaultFunctions : []).Concat(functions))
            {
                allFunctions[function.FunctionName] = function;
            }

            return new Evaluator(constants, allFunctions, comparer, culture);
        }

        #endregion
    }

    /// <summary>
    /// Evaluates formulas to doubles; '^' is the power operator and comparisons give 1 or 0.
    /// </summary>
    public sealed class Evaluator
    {
        #region Fields

        internal static readonly FunctionInfo[] DefaultFunctions =
        [
            Default("sin", new Func<double, double>(Math.Sin)), Default("cos", new Func<double, double>(Math.Cos)),
            Default("tan", new Func<double, double>(Math.Tan)), Default("asin", new Func<double, double>(Math.Asin)),
            Default("acos", new Func<double, double>(Math.Acos)), Default("atan", new Func<double, double>(Math.Atan)),
            Default("csc", new Func<double, double>(a => 1 / Math.Sin(a))), Default("sec", new Func<double, double>(a => 1 / Math.Cos(a))),
            Default("cot", new Func<double, double>(a => 1 / Math.Tan(a))), Default("acot", new Func<double, double>(a => Math.Atan(1 / a))),
            Default("exp", new Func<double, double>(Math.Exp)), Default("log", new Func<double, double>(Math.Log)),
            Default("loge", new Func<double, double>(Math.Log)), Default("log10", new Func<double, double>(Math.Log10)),
            Default("logn", new Func<double, double, double>(Math.Log)), Default("sqrt", new Func<double, double>(Math.Sqrt)),
            Default("abs", new Func<double, double>(Math.Abs)), Default("sign", new Func<double, double>(a => Math.Sign(a))),
            Default("ceiling", new Func<double, double>(Math.Ceiling)), Default("floor", new Func<double, double>(Math.Floor)),
            Default("truncate", new Func<double, double>(Math.Truncate)), Default("round", new Func<double, double>(Math.Round)),
            Default("max", new Func<double[], double>(a => a.Max())), Default("min", new Func<double[], double>(a => a.Min())),
            Default("if", new Func<double, double, double, double>((a, b, c) => a != 0 ? b : c)),
            Default("ifless", new Func<double, double, double, double, double>((a, b, c, d) => a < b ? c : d)),
            Default("ifmore", new Func<double, double, double, double, double>((a, b, c, d) => a > b ? c : d)),
            Default("ifequal", new Func<double, double, double, double, double>((a, b, c, d) => a == b ? c : d)),
        ];

        private static readonly Regex MalformedNumber = new(@"\d*\.\d*\.|(?<!\d)\.(?!\d)");
        private static readonly Regex LoneOperator = new(@"[-+*/%^<>=!&|]\s*($|[)*/%^,])|(^|[(,])\s*[*/%^,<>=&|]|,\s*\)");

        private readonly Dictionary<string, ConstantInfo> constants;
        private readonly Dictionary<string, FunctionInfo> functions;
        private readonly Dictionary<string, ExpressionFunction> handlers;
        private readonly StringComparer comparer;
        private readonly CultureInfo culture;
        private readonly ConcurrentDictionary<string, LogicalExpression> parsed = new();

        #endregion

        #region Constructor

        internal Evaluator(Dictionary<string, ConstantInfo> constants, Dictionary<string, FunctionInfo> functions, StringComparer comparer, CultureInfo culture)
        {
            this.constants = constants;
            this.functions = functions;
            this.comparer = comparer;
            this.culture = culture;
            handlers = functions.Values.ToDictionary(f => f.FunctionName, Handler, comparer);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the constants formulas can use.
        /// </summary>
        public IEnumerable<ConstantInfo> Constants => constants.Values;

        /// <summary>
        /// Gets the functions formulas can call.
        /// </summary>
        public IEnumerable<FunctionInfo> Functions => functions.Values;

        #endregion

        #region Methods

        /// <summary>
        /// Starts building an evaluator.
        /// </summary>
        public static EvaluatorBuilder Create() => new();

        /// <summary>
        /// Evaluates a formula with the given variables; variables hide constants of the same name.
        /// </summary>
        public double Evaluate(string formula, IDictionary<string, double> variables)
        {
            var parameters = new Dictionary<string, object>(comparer);

            foreach (var constant in constants.Values) parameters[constant.ConstantName] = constant.Value;
            foreach (var variable in variables) parameters[variable.Key] = variable.Value;

            // Every call goes through this handler, which NCalc asks before its own built-in
            // functions, so only the registered functions can be called.
            var context = new ExpressionContext(parameters, null, null, null, null)
            {
                EvaluateFunctionHandler = (name, call) => call.Result = handlers.TryGetValue(name, out var handler)
                    ? handler(call.Parameters)
                    : throw new NCalcFunctionNotFoundException(name),
            };
            var configuration = ExpressionConfiguration.FromOptions(ExpressionOptions.AllowBooleanCalculation);

            try
            {
                return Convert.ToDouble(new Expression(Parse(formula), configuration, context, culture, null).Evaluate(), culture);
            }
            catch (NCalcParameterNotDefinedException ex)
            {
                throw new VariableNotDefinedException(ex.Message, ex.ParameterName);
            }
            catch (NCalcFunctionNotFoundException ex)
            {
                throw new UnknownFunctionParseException(ex.Message, ex.FunctionName);
            }
        }

        private static FunctionInfo Default(string name, Delegate function) => new(name, function, true);

        /// <summary>
        /// Parses once per formula text; '^' becomes NCalc's '**' and integer literals become doubles
        /// so that no operation runs in integer arithmetic.
        /// </summary>
        private LogicalExpression Parse(string formula) => parsed.GetOrAdd(formula, text =>
        {
            LogicalExpression expression;

            try
            {
                expression = LogicalExpressionParser.Parse(text.Replace("^", "**"), new LogicalExpressionParserOptions(), culture);
            }
            catch (Exception ex) when (ex is NCalcParserException or InvalidOperationException)
            {
                throw ParseError(text, ex.InnerException?.Message ?? ex.Message);
            }

            ToDouble(expression);
            return expression;
        });

        private static void ToDouble(LogicalExpression node)
        {
            switch (node)
            {
                case ValueExpression value when value.Type == NCalc.ValueType.Integer:
                    value.Value = Convert.ToDouble(value.Value);
                    value.Type = NCalc.ValueType.Float;
                    break;
                case UnaryExpression unary: ToDouble(unary.Expression); break;
                case BinaryExpression binary: ToDouble(binary.LeftExpression); ToDouble(binary.RightExpression); break;
                case TernaryExpression ternary: ToDouble(ternary.LeftExpression); ToDouble(ternary.MiddleExpression); ToDouble(ternary.RightExpression); break;
                case Function function: ToDouble(function.Parameters); break;
                case LogicalExpressionList list: foreach (var item in list) ToDouble(item); break;
            }
        }

        /// <summary>
        /// NCalc reports only where parsing stopped, so the text of a rejected formula is inspected to
        /// name the kind of error.
        /// </summary>
        private static ParseException ParseError(string formula, string message)
        {
            var depth = 0;

            foreach (var c in formula)
            {
                depth += c == '(' ? 1 : c == ')' ? -1 : 0;

                if (depth < 0) return new MissingLeftParenthesisParseException(message);
            }

            if (depth > 0) return new MissingRightParenthesisParseException(message);
            if (MalformedNumber.IsMatch(formula)) return new InvalidFloatingPointNumberParseException(message);
            if (LoneOperator.IsMatch(formula)) return new MissingOperandParseException(message);

            return new ParseException(message);
        }

        /// <summary>
        /// Wraps a registered delegate as an NCalc function: checks the argument count, evaluates the
        /// arguments to doubles and invokes the delegate.
        /// </summary>
        private ExpressionFunction Handler(FunctionInfo info)
        {
            var arity = info.Function.Method.GetParameters().Length;
            var variadic = arity == 1 && info.Function.Method.GetParameters()[0].ParameterType == typeof(double[]);

            return data =>
            {
                if (!variadic && data.Count != arity)
                {
                    throw new InvalidArgumentCountParseException($"Function '{info.FunctionName}' takes {arity} argument(s), not {data.Count}.");
                }

                var arguments = new double[data.Count];

                for (var i = 0; i < arguments.Length; i++) arguments[i] = Convert.ToDouble(data.Evaluate(i), culture);

                try
                {
                    return info.Function.DynamicInvoke(variadic ? [arguments] : arguments.Cast<object>().ToArray());
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Throw(ex.InnerException);
                    throw;
                }
            };
        }

        #endregion
    }
}

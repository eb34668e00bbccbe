/*
 * Evaluates text formulas through one shared expression engine that adds dice rolls, reads of
 * global game variables and the previous result to the library's default functions and constants.
 * PrepareFormula and PrepareParameters rewrite dotted names to underscores on both the formula and
 * the parameter keys so the names match before the engine evaluates. Each call to
 * EvaluateFloatingPoint or EvaluateInteger overwrites the shared lastValue that lastint and
 * lastfloat read, so results can depend on call order. Validate runs the same preparation but
 * reports the first parse or variable error instead of falling back to a default.
 */
using Adletec.Sonic;
using Adletec.Sonic.Execution;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BELTEZA.Game.Shared.Agents
{
    /// <summary>
    /// The formula agent used for a game instance.
    /// </summary>
    public static class FormulaAgent
    {
        #region Constructor

        /// <summary>
        /// Builds the single engine used by every method here; lastValue starts at 0, so lastint
        /// and lastfloat yield 0 before any evaluation.
        /// </summary>
        static FormulaAgent()
        {
            lastValue = 0f;

            // Names are case-insensitive and numbers parse with the invariant culture, so "1.5"
            // always uses a decimal point whatever the machine's locale.
            Engine = Evaluator
                .Create()
                .AddFunction("dice", new Func<double, double, double>((number, sides) =>
                {
                    // Sums the rolls after truncating both arguments toward zero, so dice(2.9, 6)
                    // rolls twice; a count or side count of 0 or less yields 0 without rolling.
                    var result = 0;
                    var numberint = (int)number;
                    var sidesInt = (int)sides;

                    if (numberint > 0 && sidesInt > 0)
                    {
                        for (var i = 0; i < numberint; i++)
                        {
                            result += MathAgent.RandomInteger(1, sidesInt);
                        }
                    }

                    return result;
                }), false)
                .AddFunction("dicepool", new Func<double, double, double, double>((number, sides, target) =>
                {
                    // Counts the rolls that reach the untruncated target instead of summing them,
                    // so dicepool(3, 6, 5) returns a value from 0 to 3.
                    var result = 0;
                    var numberint = (int)number;
                    var sidesInt = (int)sides;

                    if (numberint > 0 && sidesInt > 0)
                    {
                        for (var i = 0; i < numberint; i++)
                        {
                            if (MathAgent.RandomInteger(1, sidesInt) >= target)
                            {
                                result++;
                            }
                        }
                    }

                    return result;
                }), false)
                .AddFunction("globalfloat", new Func<double, double>(index => GetGlobalVariable(index)?.AsFloatingPoint ?? 0f), false)
                .AddFunction("globalint", new Func<double, double>(index => GetGlobalVariable(index)?.AsInteger ?? 0), false)
                .AddFunction("lastint", new Func<double>(() => (int)lastValue), false)
                .AddFunction("lastfloat", new Func<double>(() => lastValue), false)
                .AddFunction("pow", new Func<double, double, double>(Math.Pow), true)
                .EnableDefaultConstants()
                .EnableDefaultFunctions()
                .DisableCaseSensitivity()
                .UseCulture(CultureInfo.InvariantCulture)
                .Build();
        }
        #endregion

        #region Fields

        private static float lastValue;
        private static List<string> constants;
        private static List<string> functions;
        private static Evaluator Engine;

        #endregion

        #region Properties

        /// <summary>
        /// On first read, builds a lowercase, sorted list of the engine's constant names and caches
        /// it; Engine is assigned only in the static constructor, so the cache stays valid.
        /// </summary>
        public static IEnumerable<string> Constants
        {
            get
            {
                if (constants == null)
                {
                    constants = new List<string>();

                    foreach (var constant in Engine.Constants)
                    {
                        constants.Add(constant.ConstantName.ToLower());
                    }

                    constants.Sort();
                }

                return constants;
            }
        }
        /// <summary>
        /// Same caching as Constants, over function names that include dice, dicepool and the other
        /// functions registered above.
        /// </summary>
        public static IEnumerable<string> Functions
        {
            get
            {
                if (functions == null)
                {
                    functions = new List<string>();

                    foreach (var function in Engine.Functions)
                    {
                        functions.Add(function.FunctionName.ToLower());
                    }

                    functions.Sort();
                }

                return functions;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each variable the engine reports as undefined is added with value 0 and the evaluation
        /// retried, so "a + b" with only a=3 gives 3. Any other failure, including a null formula
        /// or parameters, stores and returns defaultValue.
        /// </summary>
        public static float EvaluateFloatingPoint(string formula, Dictionary<string, int> parameters, float defaultValue = 0.0f)
        {
            try
            {
                formula = PrepareFormula(formula);
                var preparedParameters = PrepareParameters(parameters);

                while (true)
                {
                    try
                    {
                        lastValue = (float)Engine.Evaluate(formula, preparedParameters);

                        break;
                    }
                    catch (VariableNotDefinedException ex)
                    {
                        preparedParameters[ex.VariableName] = 0;
                    }
                }
            }
            catch
            {
                lastValue = defaultValue;
            }

            return lastValue;
        }

        /// <summary>
        /// Same retry rule, but the result is truncated before storing, so 7.8 becomes 7 and a
        /// later lastfloat also sees 7.
        /// </summary>
        public static int EvaluateInteger(string formula, Dictionary<string, int> parameters, int defaultValue = 0)
        {
            try
            {
                formula = PrepareFormula(formula);
                var preparedParameters = PrepareParameters(parameters);

                while (true)
                {
                    try
                    {
                        lastValue = (int)Engine.Evaluate(formula, preparedParameters);

                        break;
                    }
                    catch (VariableNotDefinedException ex)
                    {
                        preparedParameters[ex.VariableName] = 0;
                    }
                }
            }
            catch
            {
                lastValue = defaultValue;
            }

            return (int)lastValue;
        }

        /// <summary>
        /// Returns default, a pair of nulls, on success; otherwise a message and the offending
        /// name, which messages containing {0} expect to be formatted in. Undefined variables are
        /// reported rather than defaulted, and lastValue is untouched.
        /// </summary>
        public static (string message, string parameter) Validate(string formula, Dictionary<string, int> parameters)
        {
            try
            {
                formula = PrepareFormula(formula);
                var preparedParameters = PrepareParameters(parameters);
                var result = Engine.Evaluate(formula, preparedParameters);

                return default;
            }
            catch (InvalidFloatingPointNumberParseException) { return ("Invalid floating point in formula.", string.Empty); }
            catch (MissingLeftParenthesisParseException) { return ("Invalid formula structure due to missing parenthesis.", string.Empty); }
            catch (MissingRightParenthesisParseException) { return ("Invalid formula structure due to missing parenthesis.", string.Empty); }
            catch (MissingOperandParseException) { return ("Invalid formula structure due to missing operand", string.Empty); }
            catch (UnknownFunctionParseException ex) { return ("Invalid function '{0}' in formula.", ex.FunctionName); }
            catch (VariableNotDefinedException ex) { return ("Invalid variable '{0}' in formula.", ex.VariableName); }
            catch (InvalidArgumentCountParseException) { return ("Invalid function parameters in formula.", string.Empty); }
            catch { return ("Invalid formula structure.", string.Empty); }
        }

        /// <summary>
        /// Truncates the index toward zero, so 1.9 reads variable 1 and -0.5 reads variable 0; an
        /// index outside the array returns null, which the global functions turn into 0.
        /// </summary>
        private static Variable GetGlobalVariable(double index)
        {
            var variableIndex = (int)index;

            if (variableIndex >= 0 && variableIndex < GameAgent.GlobalData.Variables.Length)
            {
                return GameAgent.GlobalData.Variables[variableIndex];
            }

            return default;
        }

        /// <summary>
        /// Replaces a '.' directly after a letter with '_', so "hero.hp*1.5" becomes "hero_hp*1.5"
        /// while the decimal point after a digit stays.
        /// </summary>
        private static string PrepareFormula(string formula)
        {
            var charArray = formula.ToCharArray();
            var lastCharDrop = false;

            for (var c = 0; c < charArray.Length; c++)
            {
                if (lastCharDrop && charArray[c] == '.')
                {
                    charArray[c] = '_';
                }

                lastCharDrop = char.IsLetter(charArray[c]);
            }

            return new string(charArray);
        }

        /// <summary>
        /// Two keys that become equal after renaming, such as "a.b" and "a_b", make Add throw,
        /// which the callers' outer catch handles.
        /// </summary>
        private static Dictionary<string, double> PrepareParameters(Dictionary<string, int> parameters)
        {
            var newParams = new Dictionary<string, double>();

            foreach (var paramKey in parameters.Keys)
            {
                newParams.Add(paramKey.Replace(".", "_"), parameters[paramKey]);
            }

            return newParams;
        }

        #endregion
    }
}

using BELTEZA.Game.Shared.Models.Scripts;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BELTEZA.Game.Shared.Agents.Parsers
{
    /// <summary>
    /// Expands placeholder tags written as <c>&lt;tag&gt;</c> or <c>&lt;tag=parameter&gt;</c>; tags that are not
    /// registered are left as they are.
    /// </summary>
    /// <remarks>
    /// Registered here: <c>local=n</c> and <c>global=n</c> give the value of local or global variable n,
    /// <c>localswitch=n</c> and <c>globalswitch=n</c> the state of switch n; a missing one gives empty text.
    /// </remarks>
    public class TextParser : ITextParser
    {
        #region Fields

        private static readonly Regex TagExpression = new(@"<(?<tag>[A-Za-z]\w*)(?:=(?<parameter>[^<>]*))?>");

        private readonly Dictionary<string, Func<ITextParser, string, ILocalDataSource, string>> placeholders = new(StringComparer.OrdinalIgnoreCase);

        #endregion Fields

        #region Constructor

        public TextParser()
        {
            Register("local", (parser, parameter, local) => GetVariable(local?.Variables, parameter)?.Value ?? string.Empty);
            Register("global", (parser, parameter, local) => GetVariable(GameAgent.GlobalData.Variables, parameter)?.Value ?? string.Empty);
            Register("localswitch", (parser, parameter, local) => GetSwitch(local?.Switches, parameter));
            Register("globalswitch", (parser, parameter, local) => GetSwitch(GameAgent.GlobalData.Switches, parameter));
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets whether the parser is sealed.
        /// </summary>
        public bool IsSealed => false;

        /// <summary>
        /// Gets the registered placeholder translators, keyed by tag in any case.
        /// </summary>
        public IReadOnlyDictionary<string, Func<ITextParser, string, ILocalDataSource, string>> Placeholders => placeholders;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks whether the text holds a registered tag.
        /// </summary>
        public bool HasPlaceholders(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            foreach (Match match in TagExpression.Matches(text))
            {
                if (placeholders.ContainsKey(match.Groups["tag"].Value))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces each registered tag by its translator's text.
        /// </summary>
        public string Parse(string text, ILocalDataSource localDataSource)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return TagExpression.Replace(text, match =>
                placeholders.TryGetValue(match.Groups["tag"].Value, out var formatter)
                    ? formatter(this, match.Groups["parameter"].Success ? match.Groups["parameter"].Value : null, localDataSource)
                    : match.Value);
        }

        /// <summary>
        /// Registers a placeholder tag; a tag registered before throws.
        /// </summary>
        public void Register(string tag, Func<ITextParser, string, ILocalDataSource, string> formatter)
        {
            placeholders.Add(tag, formatter);
        }

        private static string GetSwitch(bool[] switches, string parameter)
        {
            return int.TryParse(parameter, out var index) && switches != null && index >= 0 && index < switches.Length
                ? switches[index].ToString()
                : string.Empty;
        }

        private static Variable GetVariable(Variable[] variables, string parameter)
        {
            return int.TryParse(parameter, out var index) && variables != null && index >= 0 && index < variables.Length
                ? variables[index]
                : null;
        }

        #endregion Methods
    }
}

using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Scripts;

using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Agents.Parsers
{
    /// <summary>
    /// Enables access to a dictionary of predefined placeholder translators.
    /// </summary>
    public interface ITextParser : ICoreInterface
    {
        #region Properties

        /// <summary>
        /// Gets registered placeholder translators, keyed by tag.
        /// </summary>
        IReadOnlyDictionary<string, Func<ITextParser, string, ILocalDataSource, string>> Placeholders { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Checks whether a given input text has placeholders to expand.</para>
        /// </summary>
        /// <param name="text">Expression to parse.</param>
        bool HasPlaceholders(string text);

        /// <summary>
        /// <para>Performs placeholder tag translation on a given input text.</para>
        /// </summary>
        /// <param name="text">Expression to parse.</param>
        /// <param name="localDataSource">Contextually relevant information available at instance.</param>
        /// <returns>Expression with placeholders parsed as indicated.</returns>
        string Parse(string text, ILocalDataSource localDataSource);

        /// <summary>
        /// <para>Registers a new placeholder tag for translation.</para>
        /// </summary>
        /// <param name="tag">Unique tag to identify parsable instruction.</param>
        /// <param name="formatter">Translated expression in plaintext.</param>
        /// <exception cref="Exception">Exception thrown when tag has been registered previously.</exception>
        void Register(string tag, Func<ITextParser, string, ILocalDataSource, string> formatter);

        #endregion Methods
    }
}

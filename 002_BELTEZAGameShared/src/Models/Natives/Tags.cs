using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Parsers;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Named text values attached to an object; a missing name reads as <c>null</c>.
    /// </summary>
    public class Tags : Dictionary<string, string>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the value of a tag, or <c>null</c> when the tag is not set.
        /// </summary>
        public new string this[string name]
        {
            get => TryGetValue(name, out string value) ? value : null;
            set => base[name] = value;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates an independent copy of the tags.
        /// </summary>
        public Tags Clone()
        {
            var tags = new Tags();

            foreach (var pair in this)
            {
                tags.Add(pair.Key, pair.Value);
            }

            return tags;
        }

        /// <summary>
        /// Expands the placeholders in every value, in place, against the local data.
        /// </summary>
        public void Parse(ILocalDataSource localDataSource)
        {
            var textParser = GameAgent.Composer?.GetSingleton<ITextParser>();

            if (textParser == null)
            {
                return;
            }

            foreach (var name in Keys.ToList())
            {
                if (textParser.HasPlaceholders(base[name]))
                {
                    base[name] = textParser.Parse(base[name], localDataSource);
                }
            }
        }

        #endregion Methods
    }
}

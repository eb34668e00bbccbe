using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.String
{
    /// <summary>
    /// Represents a <see cref="VariableManipulator"/> that replaces every instance of a substring with another substring in a string variable.
    /// </summary>
    [JsonTypeRegistry(typeof(ReplaceVariableManipulator), typeof(VariableManipulator))]
    public class ReplaceVariableManipulator : VariableManipulator
    {
        #region Private fields
        /// <summary>
        /// The defaults only seed the editor; both values are evaluated again on every run.
        /// </summary>
        private VariableOrValue replacement = "new";
        private VariableOrValue search = "old";
        #endregion

        #region Public properties
        /// <summary>
        /// The replacement for the substring being searched.
        /// </summary>
        public VariableOrValue Replacement
        {
            get => replacement;
            set => UpdateProperty(ref replacement, value);
        }
        /// <summary>
        /// The substring being searched.
        /// </summary>
        public VariableOrValue Search
        {
            get => search;
            set => UpdateProperty(ref search, value);
        }
        /// <inheritdoc/>
        public override string Name => "Replace";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public ReplaceVariableManipulator() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override void ManipulateVariable(Variable variable, ILocalDataSource? localDataSource)
        {
            // Both operands are evaluated before the emptiness check, so variable lookups happen
            // even when nothing is replaced.
            string search = Search.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);
            string replacement = Replacement.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);

            if (!string.IsNullOrEmpty(variable.Value))
            {
                // String.Replace throws when search is empty and treats a null replacement as
                // removal; for example "old hat" with the defaults becomes "new hat".
                variable.Set(variable.Value.Replace(search, replacement));
            }
        }
        #endregion
    }
}

/*
 * Converts a string variable's text to lowercase in place, using the current culture's casing
 * rules.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.String
{
    /// <summary>
    /// Represents a <see cref="VariableManipulator"/> that makes indicated string variables lowercase.
    /// </summary>
    [JsonTypeRegistry(typeof(LowercaseVariableManipulator), typeof(VariableManipulator))]
    public class LowercaseVariableManipulator : VariableManipulator
    {
        #region Public properties
        /// <inheritdoc/>
        public override string Name => "Lowercase";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public LowercaseVariableManipulator() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
        {
            // Null or empty text is left as it is, so ToLower is never called on null.
            if (!string.IsNullOrEmpty(variable.Value))
            {
                // For example, "Hello" becomes "hello". The parameterless ToLower depends on the
                // culture, so some letters can map differently on different systems.
                variable.Set(variable.Value.ToLower());
            }
        }
        #endregion
    }
}

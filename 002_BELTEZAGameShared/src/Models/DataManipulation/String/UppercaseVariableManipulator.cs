/*
 * Converts a string variable's text to uppercase in place, using the current culture's casing
 * rules.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.String
{
    /// <summary>
    /// Represents a <see cref="VariableManipulator"/> that makes indicated string variables uppercase.
    /// </summary>
    [JsonTypeRegistry(typeof(UppercaseVariableManipulator), typeof(VariableManipulator))]
    public class UppercaseVariableManipulator : VariableManipulator
    {
        #region Public properties
        /// <inheritdoc/>
        public override string Name => "Uppercase";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public UppercaseVariableManipulator() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
        {
            // Null or empty text is left as it is, so ToUpper is never called on null.
            if (!string.IsNullOrEmpty(variable.Value))
            {
                // For example, "Hello" becomes "HELLO". The parameterless ToUpper depends on the
                // culture, so some letters can map differently on different systems.
                variable.Set(variable.Value.ToUpper());
            }
        }
        #endregion
    }
}

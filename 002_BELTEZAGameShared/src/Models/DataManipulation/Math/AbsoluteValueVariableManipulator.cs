/*
 * Replaces a numeric script variable's value with its magnitude and keeps the variable's kind of
 * number; the local data source argument plays no part.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math
{
    /// <summary>
    /// Represents a variable manipulator that distills variable to its absolute value.
    /// </summary>
    [JsonTypeRegistry(typeof(AbsoluteValueVariableManipulator), typeof(VariableManipulator))]
    public class AbsoluteValueVariableManipulator : VariableManipulator
    {
        #region Public properties
        /// <inheritdoc/>
        public override string Name => "Absolute Value";
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override void ManipulateVariable(Variable variable, ILocalDataSource? localDataSource)
        {
            // Floating point is tested before integer, so a variable that reports both takes the
            // float path, and a variable that is neither, such as text, is left unchanged.
            if (variable.IsFloatingPoint)
            {
                variable.Set(System.Math.Abs(variable.AsFloatingPoint));
            }
            else if (variable.IsInteger)
            {
                // For example, -7 becomes 7 and 7 stays 7.
                variable.Set(System.Math.Abs(variable.AsInteger));
            }
        }
        #endregion
    }
}

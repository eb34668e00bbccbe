/*
 * Computes the arcsine of the inherited Measurement, evaluated with both the local and the global
 * variables, and stores it in the target variable, in degrees when IsDegrees is set. The target's
 * previous value does not affect the result.
 */
using BELTEZA.Game.Shared.Agents;
using System;
namespace BELTEZA.Game.Shared.Models.DataManipulation.Math
{
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Scripts;

    /// <summary>
    /// Represents a variable manipulator that calculates the arcsine of a value.
    /// </summary>
    [JsonTypeRegistry(typeof(ArcSineVariableManipulator), typeof(VariableManipulator))]
    public class ArcSineVariableManipulator : TrigonometricVariableManipulator
    {
        #region Public properties
        /// <inheritdoc/>
        public override string Name => "Arcsine";
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override void ManipulateVariable(Variable variable, ILocalDataSource? localDataSource)
        {
            // With no local data source, null is passed in place of the local variables.
            float value = Measurement.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables);

            // MathF.Asin returns NaN for input outside -1 to 1 and otherwise gives a result from
            // -pi/2 to pi/2; for example, 1 gives about 1.5708 radians.
            value = MathF.Asin(value);

            // The conversion comes after the inverse function because MathF works in radians.
            if (IsDegrees)
            {
                value = MathAgent.ConvertRadiansToDegrees(value);
            }

            variable.Set(value);
        }
        #endregion

        #region Protected methods
        /// <inheritdoc/>
        protected override float Calculate(float radians)
        {
            // Calculate applies the same MathF.Asin step; ManipulateVariable calls MathF.Asin
            // directly and does not go through this override.
            return MathF.Asin(radians);
        }
        #endregion
    }
}

/*
 * Sets the subject variable to the tangent of the measurement; the trigonometric base class
 * evaluates the measurement and converts degrees to radians before calling Calculate.
 */
using BELTEZA.Game.Shared.Attributes;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(TangentVariableManipulator), typeof(VariableManipulator))]
public class TangentVariableManipulator : TrigonometricVariableManipulator
{
	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Tangent";

	#endregion

	#region Methods

	/// <inheritdoc/>
	protected override float Calculate(float radians) => MathF.Tan(radians);

	#endregion
}

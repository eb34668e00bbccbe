/*
 * Sets the subject variable to the sine of the measurement; the trigonometric base class evaluates
 * the measurement and converts degrees to radians before calling Calculate.
 */
using BELTEZA.Game.Shared.Attributes;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(SineVariableManipulator), typeof(VariableManipulator))]
public class SineVariableManipulator : TrigonometricVariableManipulator
{
	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Sine";

	#endregion

	#region Methods

	/// <inheritdoc/>
	protected override float Calculate(float radians) => MathF.Sin(radians);

	#endregion
}

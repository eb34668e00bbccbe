/*
 * Sets the subject variable to the cosine of the measurement; the trigonometric base class
 * evaluates the measurement and converts degrees to radians before calling Calculate.
 */
using BELTEZA.Game.Shared.Attributes;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(CosineVariableManipulator), typeof(VariableManipulator))]
public class CosineVariableManipulator : TrigonometricVariableManipulator
{
	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Cosine";

	#endregion

	#region Methods

	/// <inheritdoc/>
	protected override float Calculate(float radians) => MathF.Cos(radians);

	#endregion
}

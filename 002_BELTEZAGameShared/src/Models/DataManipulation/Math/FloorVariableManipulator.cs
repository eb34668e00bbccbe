/*
 * Rounds a floating-point variable down to a whole number in place; integer and other variables
 * are left unchanged.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(FloorVariableManipulator), typeof(VariableManipulator))]
public class FloorVariableManipulator : VariableManipulator
{
	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Floor";

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		if (variable.IsFloatingPoint)
		{
			// MathF.Floor rounds toward negative infinity and returns a float, so 2.9 becomes 2.0
			// and -2.1 becomes -3.0.
			variable.Set(MathF.Floor(variable.AsFloatingPoint));
		}
	}

	#endregion
}

/*
 * Rounds a floating-point variable up to a whole number in place; integer and other variables are
 * left unchanged.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(CeilingVariableManipulator), typeof(VariableManipulator))]
public class CeilingVariableManipulator : VariableManipulator
{
	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Ceiling";

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		if (variable.IsFloatingPoint)
		{
			// MathF.Ceiling rounds toward positive infinity and returns a float, so 2.1 becomes
			// 3.0 and -2.1 becomes -2.0.
			variable.Set(MathF.Ceiling(variable.AsFloatingPoint));
		}
	}

	#endregion
}

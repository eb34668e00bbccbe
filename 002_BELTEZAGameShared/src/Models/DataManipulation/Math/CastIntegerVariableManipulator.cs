/*
 * Turns a floating-point variable into an integer one in place by reading its float value and
 * storing it back through an int cast.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(CastIntegerVariableManipulator), typeof(VariableManipulator))]
public class CastIntegerVariableManipulator : VariableManipulator
{
	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Cast to Integer";

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		if (variable.IsFloatingPoint)
		{
			// The C# cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
			variable.Set((int)variable.AsFloatingPoint);
		}
	}

	#endregion
}

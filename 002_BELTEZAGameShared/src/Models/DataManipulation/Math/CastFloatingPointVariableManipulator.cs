/*
 * Turns an integer variable into a floating-point one in place by reading its integer value and
 * storing it back through a float cast.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(CastFloatingPointVariableManipulator), typeof(VariableManipulator))]
public class CastFloatingPointVariableManipulator : VariableManipulator
{
	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Cast to Floating Point";

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		// Any variable that is not an integer is left untouched.
		if (variable.IsInteger)
		{
			variable.Set((float)variable.AsInteger);
		}
	}

	#endregion
}

/*
 * Raises a numeric variable to a power in place, where the power is either a fixed value or a
 * variable resolved from the local or global variable sets.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(ExponentVariableManipulator), typeof(VariableManipulator))]
public class ExponentVariableManipulator : VariableManipulator
{
	#region Fields

	/// <summary>
	/// Default power of 10, assigned from an int through the conversion VariableOrValue accepts.
	/// </summary>
	private VariableOrValue power = 10;

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the power to which to raise the subject variable.
	/// The default value is <c>10</c>.
	/// </summary>
	public VariableOrValue Power
	{
		get => power;
		set => UpdateProperty(ref power, value);
	}

	#endregion

	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Exponent";

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		// The power is evaluated before the type check, and a null localDataSource passes null for
		// the local variables.
		var powerFactor = Power.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables);

		if (variable.IsFloatingPoint || variable.IsInteger)
		{
			// Integers are read through AsFloatingPoint as well, so MathF.Pow always works on
			// floats; with the default power a value of 2 gives 2^10 = 1024.
			variable.Set(MathF.Pow(variable.AsFloatingPoint, powerFactor));
		}
	}

	#endregion
}

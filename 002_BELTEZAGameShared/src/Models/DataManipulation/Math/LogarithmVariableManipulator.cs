/*
 * Replaces a numeric variable with its logarithm in a configurable base, which is either a fixed
 * value or a variable resolved from the local or global variable sets.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(LogarithmVariableManipulator), typeof(VariableManipulator))]
public class LogarithmVariableManipulator : VariableManipulator
{
	#region Fields

	/// <summary>
	/// Default base of 10, so the result is the common logarithm.
	/// </summary>
	private VariableOrValue logBase = 10;

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the logarithmic base to use in the Logarithm calculation.
	/// The default value is <c>10</c>.
	/// </summary>
	public VariableOrValue LogBase
	{
		get => logBase;
		set => UpdateProperty(ref logBase, value);
	}

	#endregion

	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Logarithm";

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		// This local shadows the field and holds the evaluated float base; a null localDataSource
		// passes null for the local variables.
		var logBase = LogBase.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables);

		if (variable.IsFloatingPoint || variable.IsInteger)
		{
			// MathF.Log follows float rules rather than throwing: 100 in base 10 gives 2, zero
			// gives negative infinity and a negative input gives NaN.
			variable.Set(MathF.Log(variable.AsFloatingPoint, logBase));
		}
	}

	#endregion
}

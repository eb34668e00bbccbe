using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

[JsonTypeRegistry(typeof(RoundVariableManipulator), typeof(VariableManipulator))]
public class RoundVariableManipulator : VariableManipulator
{
	#region Fields

	private VariableOrValue digits = 0;

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the number of fractional digits to retain in the rounded subject variable.
	/// The default value is <c>0</c>.
	/// </summary>
	public VariableOrValue Digits
	{
		get => digits;
		set => UpdateProperty(ref digits, value);
	}

	#endregion

	#region What Is This

	/// <inheritdoc/>
	public override string Name => "Round";

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		var digits = Digits.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

		if (variable.IsFloatingPoint)
		{
			// MathF.Round rounds halves to the nearest even value by default, so 2.5 becomes 2 and
			// 3.5 becomes 4; 1.2345 with two digits gives 1.23. Digits outside 0 to 6 make it
			// throw.
			variable.Set(MathF.Round(variable.AsFloatingPoint, digits));
		}
	}

	#endregion
}

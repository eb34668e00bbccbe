using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.Math;

/// <summary>
/// Base for the trigonometric steps. Unlike the other math steps, it replaces the subject with a
/// result computed from Measurement, whatever type the subject held.
/// </summary>
public abstract class TrigonometricVariableManipulator : VariableManipulator
{
	#region Fields

	private bool isDegrees;

	private VariableOrValue measurement = 0;

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets whether the measurement is expressed in degrees.
	/// The default value is <c>false</c>.
	/// </summary>
	public bool IsDegrees
	{
		get => isDegrees;
		// Raises notifications for both names, because IsRadians is derived as the inverse of
		// IsDegrees and has no field of its own.
		set => UpdateProperty(ref isDegrees, value, nameof(IsDegrees), nameof(IsRadians));
	}

	/// <summary>
	/// Gets or sets whether the measurement is expressed in radians.
	/// The default value is <c>true</c>.
	/// </summary>
	public bool IsRadians
	{
		get => !IsDegrees;
		set => IsDegrees = !value;
	}

	/// <summary>
	/// Gets or sets the measurement to manipulate.
	/// </summary>
	public VariableOrValue Measurement
	{
		get => measurement;
		set => UpdateProperty(ref measurement, value);
	}

	#endregion

	#region Methods

	/// <inheritdoc/>
	public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
	{
		var measurement = Measurement.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables);

		if (IsDegrees)
		{
			// For example, 180 degrees becomes pi before Calculate runs.
			measurement = MathAgent.ConvertDegreesToRadians(measurement, true);
		}

		variable.Set(Calculate(measurement));
	}

	/// <summary>
	/// Calculates a product based upon <paramref name="radians"/>.
	/// </summary>
	protected abstract float Calculate(float radians);

	#endregion
}

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using Natives;
using Shared.Agents;
using Shared.Models.Natives;
using Shared.Models.Scripts;
using Shared.Models.Scripts.Commands;

/// <summary>Defines a command for updating the active Scene Camera properties over time, relative or absolute.</summary>
[Shared.Attributes.JsonTypeRegistry(typeof(Map.MapCameraAdjustmentCommand), typeof(Shared.Models.Scripts.Command))]
public class MapCameraAdjustmentCommand : MapCommand, ISystemCommand
{
	#region Instance Variables

	/// <summary>
	/// Zero by default, so an unconfigured command takes the immediate path in Execute and applies
	/// its final values at once.
	/// </summary>
	private VariableOrValue adjustmentDuration = (VariableOrValue)0;
	private VariableOrValue distance = new VariableOrValue();
	private VariableOrValue fieldOfView = new VariableOrValue();
	private bool isAsynchronousOperation = false;
	private bool isDeltaOperation = false;
	private bool isDistanceEnabled = false;
	private bool isFieldOfViewEnabled = false;
	private bool isRollEnabled = false;
	private bool isPitchEnabled = false;
	private bool isScaleEnabled = false;
	private bool isXEnabled = false;
	private bool isYEnabled = false;
	private bool isYawEnabled = false;
	private bool isZEnabled = false;
	private bool clampPitch = false;
	private bool clampRoll = false;
	private bool clampYaw = false;
	private VariableOrValue roll = new VariableOrValue();
	private VariableOrValue pitch = new VariableOrValue();
	private VariableOrValue scale = new VariableOrValue();
	private VariableOrValue x = new VariableOrValue();
	private VariableOrValue y = new VariableOrValue();
	private VariableOrValue yaw = new VariableOrValue();
	private VariableOrValue z = new VariableOrValue();
	/// <summary>
	/// Per-millisecond rates set in Execute; Update multiplies them by each interval's
	/// milliseconds.
	/// </summary>
	private float deltaDistance = 0;
	private float deltaFieldOfView = 0;
	private float deltaRoll = 0;
	private float deltaPitch = 0;
	private float deltaScale = 0;
	private float deltaX = 0;
	private float deltaY = 0;
	private float deltaYaw = 0;
	private float deltaZ = 0;
	/// <summary>
	/// Null means the property is not adjusted, and SetFinalValues then keeps the camera's current
	/// value.
	/// </summary>
	private float? finalDistance = null;
	private float? finalFieldOfView = null;
	private float? finalRoll = null;
	private float? finalPitch = null;
	private float? finalScale = null;
	private float? finalX = null;
	private float? finalY = null;
	private float? finalYaw = null;
	private float? finalZ = null;
	/// <summary>
	/// Captured in Execute so that every value evaluation in that call uses the same local
	/// variables.
	/// </summary>
	private ILocalDataSource localDataSource = null;

	#endregion

	#region Properties

	/// <summary>Gets or sets how long the camera will take to adjust the camera's rotation, or finished position.</summary>
	public VariableOrValue AdjustmentDuration
	{
		get => this.adjustmentDuration;
		set => this.UpdateProperty(ref this.adjustmentDuration, value);
	}

	public bool ClampPitch
	{
		get => this.clampPitch;
		set => this.UpdateProperty(ref this.clampPitch, value);
	}

	public bool ClampRoll
	{
		get => this.clampRoll;
		set => this.UpdateProperty(ref this.clampRoll, value);
	}

	public bool ClampYaw
	{
		get => this.clampYaw;
		set => this.UpdateProperty(ref this.clampYaw, value);
	}

	/// <summary>Gets or sets the desired distance, or the amount of distance to add each second when in Delta mode.</summary>
	public VariableOrValue Distance
	{
		get => this.distance;
		set => this.UpdateProperty(ref this.distance, value);
	}

	/// <inheritdoc cref="AdjustmentDuration" />
	/// <remarks>Only used to maintain backwards compatibility.</remarks>
	[Obsolete]
	public TimeSpan Duration { set => this.AdjustmentDuration = (VariableOrValue)(int)value.TotalMilliseconds; }

	/// <summary>Gets or sets the desired field of view, or the amount of field of view added each second when in Delta mode.</summary>
	public VariableOrValue FieldOfView
	{
		get => this.fieldOfView;
		set => this.UpdateProperty(ref this.fieldOfView, value);
	}

	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override bool Blocking => this.Elapsed <= this.ActualDuration;
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string HelpTopic => "Commands/Adjust Camera";
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override bool IsAsynchronous => this.IsAsynchronousOperation;

	/// <summary>Gets or sets a value indicating whether to run this command asynchronously, or in the background.</summary>
	public bool IsAsynchronousOperation
	{
		get => this.isAsynchronousOperation;
		set => this.UpdateProperty(ref this.isAsynchronousOperation, value);
	}

	/// <summary>Gets or sets a value indicating whether to run this command in delta mode, or interpolate a target value until the desired duration is elapsed.</summary>
	public bool IsDeltaOperation
	{
		get => this.isDeltaOperation;
		set => this.UpdateProperty(ref this.isDeltaOperation, value);
	}

	public bool IsDistanceEnabled
	{
		get => this.isDistanceEnabled;
		set => this.UpdateProperty(ref this.isDistanceEnabled, value);
	}

	public bool IsFieldOfViewEnabled
	{
		get => this.isFieldOfViewEnabled;
		set => this.UpdateProperty(ref this.isFieldOfViewEnabled, value);
	}

	public bool IsRollEnabled
	{
		get => this.isRollEnabled;
		set => this.UpdateProperty(ref this.isRollEnabled, value);
	}

	public bool IsPitchEnabled
	{
		get => this.isPitchEnabled;
		set => this.UpdateProperty(ref this.isPitchEnabled, value);
	}

	public bool IsScaleEnabled
	{
		get => this.isScaleEnabled;
		set => this.UpdateProperty(ref this.isScaleEnabled, value);
	}

	public bool IsXEnabled
	{
		get => this.isXEnabled;
		set => this.UpdateProperty(ref this.isXEnabled, value);
	}

	public bool IsYEnabled
	{
		get => this.isYEnabled;
		set => this.UpdateProperty(ref this.isYEnabled, value);
	}

	public bool IsYawEnabled
	{
		get => this.isYawEnabled;
		set => this.UpdateProperty(ref this.isYawEnabled, value);
	}

	public bool IsZEnabled
	{
		get => this.isZEnabled;
		set => this.UpdateProperty(ref this.isZEnabled, value);
	}

	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Adjust Camera";

	/// <summary>Gets or sets the desired pitch, or the direction and speed the camera pitches over time in Delta mode.</summary>
	public VariableOrValue Pitch
	{
		get => this.pitch;
		set => this.UpdateProperty(ref this.pitch, value);
	}

	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override int SortOrder => CameraAdjustmentCommandOrder;

	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string SubCategory => "Camera";

	/// <summary>Gets or sets the desired roll, or the direction and speed the camera rolls over time in Delta mode.</summary>
	public VariableOrValue Roll
	{
		get => this.roll;
		set => this.UpdateProperty(ref this.roll, value);
	}

	/// <summary>Gets or sets the desired scale, or the amount of scale added each second when in Delta mode.</summary>
	public VariableOrValue Scale
	{
		get => this.scale;
		set => this.UpdateProperty(ref this.scale, value);
	}

	/// <summary>Gets or sets the total duration of the adjustment.</summary>
	private TimeSpan ActualDuration { get; set; }

	/// <summary>Gets the amount of time that has already elapsed.</summary>
	private TimeSpan Elapsed { get; set; }

	/// <summary>Gets or sets the desired X position, position along the X axis to add each second when in Delta mode.</summary>
	public VariableOrValue X
	{
		get => this.x;
		set => this.UpdateProperty(ref this.x, value);
	}

	/// <summary>Gets or sets the desired Y position, position along the Y axis to add each second when in Delta mode.</summary>
	public VariableOrValue Y
	{
		get => this.y;
		set => this.UpdateProperty(ref this.y, value);
	}

	/// <summary>Gets or sets the desired Yaw, or the direction and speed the camera yaws over time in Delta mode.</summary>
	public VariableOrValue Yaw
	{
		get => this.yaw;
		set => this.UpdateProperty(ref this.yaw, value);
	}

	/// <summary>Gets or sets the desired Z position, position along the Z axis to add each second when in Delta mode.</summary>
	public VariableOrValue Z
	{
		get => this.z;
		set => this.UpdateProperty(ref this.z, value);
	}

	#endregion

	#region Methods

	/// <summary>
	/// Reads the camera as it is now and turns each enabled property into a final value plus a
	/// per-millisecond rate. Every field is reset first so nothing from an earlier run carries
	/// over. Example: distance 10 to 20 with AdjustmentDuration 500 gives a rate of 0.02 per
	/// millisecond.
	/// </summary>
	public override void Execute(object parameter)
	{
		// Reset variables
		this.deltaDistance = this.deltaFieldOfView = this.deltaRoll = this.deltaPitch = this.deltaScale = this.deltaX = this.deltaY = this.deltaYaw = this.deltaZ = 0f;
		this.finalDistance = this.finalFieldOfView = this.finalRoll = this.finalPitch = this.finalScale = this.finalX = this.finalY = this.finalYaw = this.finalZ = null;
		this.localDataSource = parameter as ILocalDataSource;
		this.Elapsed = TimeSpan.Zero;
		// AdjustmentDuration is read as whole milliseconds. Zero or a negative value makes the
		// adjustment immediate.
		this.ActualDuration = TimeSpan.FromMilliseconds(this.AdjustmentDuration.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));

		// Setup delta values
		this.SetupValues(this.IsDistanceEnabled, this.IsDeltaOperation, ref this.deltaDistance, ref this.finalDistance, GameAgent.SceneEngine.Current.Camera.Distance, this.Distance.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables));
		// Field of view is given in degrees but stored in radians. It is kept strictly inside 0 to
		// π, so it never reaches 0 or 180 degrees.
		this.SetupValues(this.IsFieldOfViewEnabled, this.IsDeltaOperation, ref this.deltaFieldOfView, ref this.finalFieldOfView, GameAgent.SceneEngine.Current.Camera.FieldOfView, MathAgent.ConvertDegreesToRadians(this.FieldOfView.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables)), .0001f, MathF.PI - .0001f);
		this.SetupValues(this.IsScaleEnabled, this.IsDeltaOperation, ref this.deltaScale, ref this.finalScale, GameAgent.SceneEngine.Current.Camera.Scale, this.Scale.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables));
		this.SetupValues(this.IsXEnabled, this.IsDeltaOperation, ref this.deltaX, ref this.finalX, GameAgent.SceneEngine.Current.Camera.Offset.X, this.X.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables));
		this.SetupValues(this.IsYEnabled, this.IsDeltaOperation, ref this.deltaY, ref this.finalY, GameAgent.SceneEngine.Current.Camera.Offset.Y, this.Y.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables));
		this.SetupValues(this.IsZEnabled, this.IsDeltaOperation, ref this.deltaZ, ref this.finalZ, GameAgent.SceneEngine.Current.Camera.Offset.Z, this.Z.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables));
		// Pitch, yaw and roll map to rotation X, Y and Z in radians. The limits from the core
		// parameters are in degrees and are converted the same way.
		this.SetupRotationValues(this.IsPitchEnabled, this.IsDeltaOperation, ref this.deltaPitch, ref this.finalPitch, GameAgent.SceneEngine.Current.Camera.CurrentRotation.X, MathAgent.ConvertDegreesToRadians(this.Pitch.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables)), this.ClampPitch, MathAgent.ConvertDegreesToRadians(RPGAgent.CoreParameters.PitchMinimum), MathAgent.ConvertDegreesToRadians(RPGAgent.CoreParameters.PitchMaximum));
		this.SetupRotationValues(this.IsYawEnabled, this.IsDeltaOperation, ref this.deltaYaw, ref this.finalYaw, GameAgent.SceneEngine.Current.Camera.CurrentRotation.Y, MathAgent.ConvertDegreesToRadians(this.Yaw.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables)), this.ClampYaw, MathAgent.ConvertDegreesToRadians(RPGAgent.CoreParameters.YawMinimum), MathAgent.ConvertDegreesToRadians(RPGAgent.CoreParameters.YawMaximum));
		this.SetupRotationValues(this.IsRollEnabled, this.IsDeltaOperation, ref this.deltaRoll, ref this.finalRoll, GameAgent.SceneEngine.Current.Camera.CurrentRotation.Z, MathAgent.ConvertDegreesToRadians(this.Roll.EvaluateFloatingPoint(this.localDataSource?.Variables, GameAgent.GlobalData.Variables)), this.ClampRoll, MathAgent.ConvertDegreesToRadians(RPGAgent.CoreParameters.RollMinimum), MathAgent.ConvertDegreesToRadians(RPGAgent.CoreParameters.RollMaximum));

		// Check if nothing is actually being adjusted and just finish immediately
		if(!this.finalDistance.HasValue && !this.finalFieldOfView.HasValue && !this.finalPitch.HasValue && !this.finalRoll.HasValue && !this.finalScale.HasValue && !this.finalX.HasValue && !this.finalY.HasValue && !this.finalYaw.HasValue && !this.finalZ.HasValue)
			this.Elapsed = this.ActualDuration;

		// Check if this update is an immediate operation and skip the update step
		if(this.ActualDuration <= TimeSpan.Zero)
			this.SetFinalValues();
		else
			// Run update step (zero gives no redundant distance adjustments from deltas)
			this.Update(TimeSpan.Zero, TimeSpan.Zero);
	}

	/// <summary>
	/// Advances by the frame interval. Once Elapsed reaches the duration, the camera is set to the
	/// exact final values, so rounding in the stepped additions cannot leave it off target.
	/// </summary>
	public override void Update(TimeSpan interval, TimeSpan total)
	{
		// Update base
		base.Update(interval, total);
		this.Elapsed = this.Elapsed.Add(interval);

		// Verify if adjustments are still in progress
		if(this.Elapsed >= this.ActualDuration)
		{
			// Finished all adjustments, set final values
			this.SetFinalValues();
		}
		else
		{
			// Adjust camera values
			GameAgent.SceneEngine.Current.Camera.Distance += this.deltaDistance * (float)interval.TotalMilliseconds;
			GameAgent.SceneEngine.Current.Camera.FieldOfView += this.deltaFieldOfView * (float)interval.TotalMilliseconds;
			GameAgent.SceneEngine.Current.Camera.Scale += this.deltaScale * (float)interval.TotalMilliseconds;
			GameAgent.SceneEngine.Current.Camera.CurrentRotation = GameAgent.SceneEngine.Current.Camera.CurrentRotation.Translate(this.deltaPitch * (float)interval.TotalMilliseconds, this.deltaYaw * (float)interval.TotalMilliseconds, this.deltaRoll * (float)interval.TotalMilliseconds)
				.ClampTo(MathF.PI * 2, MathF.PI * 2, MathF.PI * 2);
			GameAgent.SceneEngine.Current.Camera.Offset = GameAgent.SceneEngine.Current.Camera.Offset.Translate(this.deltaX * (float)interval.TotalMilliseconds, this.deltaY * (float)interval.TotalMilliseconds, this.deltaZ * (float)interval.TotalMilliseconds);
		}
	}

	/// <summary>
	/// A null final keeps the camera's current value, so disabled or unchanged properties are left
	/// as they are. Offset and CurrentRotation are written as whole vectors built from the final
	/// and current components.
	/// </summary>
	private void SetFinalValues()
	{
		GameAgent.SceneEngine.Current.Camera.Distance = this.finalDistance ?? GameAgent.SceneEngine.Current.Camera.Distance;
		GameAgent.SceneEngine.Current.Camera.FieldOfView = this.finalFieldOfView ?? GameAgent.SceneEngine.Current.Camera.FieldOfView;
		GameAgent.SceneEngine.Current.Camera.Scale = this.finalScale ?? GameAgent.SceneEngine.Current.Camera.Scale;
		GameAgent.SceneEngine.Current.Camera.Offset = new Vector3D(this.finalX ?? GameAgent.SceneEngine.Current.Camera.Offset.X, this.finalY ?? GameAgent.SceneEngine.Current.Camera.Offset.Y, this.finalZ ?? GameAgent.SceneEngine.Current.Camera.Offset.Z);
		GameAgent.SceneEngine.Current.Camera.CurrentRotation = new Vector3D(this.finalPitch ?? GameAgent.SceneEngine.Current.Camera.CurrentRotation.X, this.finalYaw ?? GameAgent.SceneEngine.Current.Camera.CurrentRotation.Y, this.finalRoll ?? GameAgent.SceneEngine.Current.Camera.CurrentRotation.Z);
	}

	/// <summary>
	/// Unlike SetupValues, a target equal to the current angle clears the final value, so an
	/// unchanged rotation does not count as an adjustment. In delta mode the value is added once to
	/// the current angle. With a zero duration the division gives no finite rate, but Execute then
	/// applies the final values directly and never steps by it.
	/// </summary>
	private void SetupRotationValues(bool isEnabled, bool isDelta, ref float delta, ref float? final, float current, float value, bool clamp, float minimum, float maximum)
	{
		// Verify if not enabled
		if (!isEnabled)
		{
			delta = 0;
			final = null;
		}
		else
		{
			// Verify type of operation
			if (isDelta)
				final = current + value;
			else
				final = value;

			// Verify if clamping
			if (clamp)
				final = MathAgent.Clamp(final.Value, minimum, maximum);

			// Don't change anything if the final remains the same
			if (final.Value == current)
			{
				delta = 0;
				final = null;
			}
			else
			{
				// Calculate delta value
				delta = (final.Value - current) / (float)this.ActualDuration.TotalMilliseconds;
			}
		}
	}

	/// <summary>
	/// The final value is kept even when it equals the current one, and the optional minimum and
	/// maximum bound it. Dividing by at least 1 millisecond keeps the rate finite for a zero
	/// duration. Example: scale 1 in delta mode with value 0.5 over 250 ms gives final 1.5 and a
	/// rate of 0.002 per millisecond.
	/// </summary>
	private void SetupValues(bool isEnabled, bool isDelta, ref float delta, ref float? final, float current, float value, float? minimum = null, float? maximum = null)
	{
		// Verify if not enabled
		if(!isEnabled)
		{
			delta = 0;
			final = null;
		}
		else
		{
			// Verify type of operation
			if(isDelta)
				final = current + value;
			else
				final = value;

			// Verify if clamping
			if(minimum.HasValue)
				final = MathF.Max(minimum.Value, final.Value);
			if (maximum.HasValue)
				final = MathF.Min(maximum.Value, final.Value);

			// Calculate delta value
			delta = (final.Value - current) / MathF.Max(1, (float)this.ActualDuration.TotalMilliseconds);
		}
	}

	#endregion
}

/*
 * Rotates a rendered physics object about its X, Y and Z axes over a duration, either adding
 * angles (relative) or setting them from the given angles (absolute). Execute evaluates the
 * duration, the target and each enabled axis once into the private Actual properties and resets
 * Elapsed. It then calls Update at zero time, so a zero-length rotation lands at once. Each later
 * Update advances Elapsed by the frame interval and applies the next share of the rotation.
 * Blocking stays true until Elapsed reaches ActualDuration.
 */
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(RotateObjectCommand), typeof(Command))]
public class RotateObjectCommand : AnimationCommand
  , ISystemCommand
{
  /// <summary>
  /// Length of the rotation in milliseconds, given directly or through a variable.
  /// </summary>
  private VariableOrValue duration =
    1000;

  private bool isAsynchronousOperation =
    false;

  private bool isRelative =
    false;

  /// <summary>
  /// Only enabled axes are changed; a disabled axis gets no ActualX/Y/Z value and keeps its current
  /// angle.
  /// </summary>
  private bool isXEnabled =
    false;

  private bool isYEnabled =
    false;

  private bool isZEnabled =
    false;

  private RenderedPhysicsObjectReference target =
    new();

  /// <summary>
  /// Angles in degrees; Update converts them to radians before applying them.
  /// </summary>
  private VariableOrValue x =
    0;

  private VariableOrValue y =
    0;

  private VariableOrValue z =
    0;



  public VariableOrValue Duration
  {
    get
    {
      return this.duration;
    }
    set
    {
      this.UpdateProperty(ref this.duration, value);
    }
  }

  /// <summary>
  /// This tells this command to interpret the values specified as an absolute value.
  /// This is identical to setting IsRelative to false.
  /// </summary>
  public bool IsAbsolute
  {
    get
    {
      return !this.IsRelative;
    }
    set
    {
      this.IsRelative =
        !value;
    }
  }

  public bool IsAsynchronousOperation
  {
    get
    {
      return this.isAsynchronousOperation;
    }
    set
    {
      this.UpdateProperty(ref this.isAsynchronousOperation, value);
    }
  }

  public bool IsRelative
  {
    get
    {
      return this.isRelative;
    }
    set
    {
      // Both property names are passed because IsAbsolute is derived from this field and has no
      // storage of its own.
      this.UpdateProperty(ref this.isRelative, value, nameof(this.IsRelative), nameof(this.IsAbsolute));
    }
  }

  public bool IsXEnabled
  {
    get
    {
      return this.isXEnabled;
    }
    set
    {
      this.UpdateProperty(ref this.isXEnabled, value);
    }
  }

  public bool IsYEnabled
  {
    get
    {
      return this.isYEnabled;
    }
    set
    {
      this.UpdateProperty(ref this.isYEnabled, value);
    }
  }

  public bool IsZEnabled
  {
    get
    {
      return this.isZEnabled;
    }
    set
    {
      this.UpdateProperty(ref this.isZEnabled, value);
    }
  }

  public RenderedPhysicsObjectReference Target
  {
    get
    {
      return this.target;
    }
    set
    {
      this.UpdateProperty(ref this.target, value);
    }
  }

  public VariableOrValue X
  {
    get
    {
      return this.x;
    }
    set
    {
      this.UpdateProperty(ref this.x, value);
    }
  }

  public VariableOrValue Y
  {
    get
    {
      return this.y;
    }
    set
    {
      this.UpdateProperty(ref this.y, value);
    }
  }

  public VariableOrValue Z
  {
    get
    {
      return this.z;
    }
    set
    {
      this.UpdateProperty(ref this.z, value);
    }
  }



  /// <summary>
  /// Turns false once Elapsed reaches ActualDuration, which Update sets directly when the target is
  /// missing or the duration is zero or less.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override bool Blocking => this.Elapsed < this.ActualDuration;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Rotate Object";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override bool IsAsynchronous => this.IsAsynchronousOperation;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Rotate Object";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => RotateObjectCommandOrder;



  /// <summary>
  /// Values fixed by Execute for the current run; Update reads only these, never the public
  /// properties.
  /// </summary>
  private TimeSpan ActualDuration
  {
    get;
    set;
  }

  private Shared.Models.IRenderedPhysicsObject ActualTarget
  {
    get;
    set;
  }

  /// <summary>
  /// Null marks a disabled axis; a value is the evaluated angle in degrees, fixed for the rest of
  /// the run.
  /// </summary>
  private float? ActualX
  {
    get;
    set;
  }

  private float? ActualY
  {
    get;
    set;
  }

  private float? ActualZ
  {
    get;
    set;
  }

  private ILocalDataSource LocalDataSource
  {
    get;
    set;
  }

  private TimeSpan Elapsed
  {
    get;
    set;
  } =
    TimeSpan.Zero;



  public override void Execute(
    object parameter
  )
  {
    this.LocalDataSource =
      parameter as ILocalDataSource;

    // Reset so that running the same command again starts a new rotation rather than continuing
    // the previous count.
    this.Elapsed =
      TimeSpan.Zero;

    // Values are captured here once, so variables changed while the rotation runs do not alter it.
    this.ActualDuration =
      TimeSpan.FromMilliseconds(
        this.Duration.EvaluateInteger(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        )
      );

    this.ActualTarget =
      this.Target.GetPhysicsObject(parameter);

    this.ActualX =
      this.IsXEnabled == true
      ? this.X.EvaluateFloatingPoint(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        )
      : null;

    this.ActualY =
      this.IsYEnabled == true
      ? this.Y.EvaluateFloatingPoint(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        )
      : null;

    this.ActualZ =
      this.IsZEnabled == true
      ? this.Z.EvaluateFloatingPoint(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        )
      : null;

    // Applies the first step at once; for a zero or negative duration this is the whole rotation.
    this.Update(
      TimeSpan.Zero,
      TimeSpan.Zero
    );
  }

  public override void Update(
    TimeSpan interval,
    TimeSpan total
  )
  {
    base.Update(
      interval,
      total
    );

    // With no object to rotate, the command ends at once by marking the full duration as elapsed.
    if (this.ActualTarget == null)
    {
      this.Elapsed =
        this.ActualDuration;

      return;
    }
    else if (this.ActualDuration <= TimeSpan.Zero)
    {
      // A zero or negative duration has no progress to divide by, so the full angles are applied
      // in one step and the command ends.
      if (this.IsRelative == true)
      {
        this.ActualTarget.Rotation =
          this.ActualTarget.Rotation
            .Translate(
              this.ActualX.HasValue
                ? MathAgent.ConvertDegreesToRadians(this.ActualX.Value)
                : 0,
              this.ActualY.HasValue
                ? MathAgent.ConvertDegreesToRadians(this.ActualY.Value)
                : 0,
              this.ActualZ.HasValue
                ? MathAgent.ConvertDegreesToRadians(this.ActualZ.Value)
                : 0
            );
      }
      else
      {
        this.ActualTarget.Rotation =
          new(
            this.ActualX.HasValue
              ? MathAgent.ConvertDegreesToRadians(this.ActualX.Value)
              : this.ActualTarget.Rotation.X,
            this.ActualY.HasValue
              ? MathAgent.ConvertDegreesToRadians(this.ActualY.Value)
              : this.ActualTarget.Rotation.Y,
            this.ActualZ.HasValue
              ? MathAgent.ConvertDegreesToRadians(this.ActualZ.Value)
              : this.ActualTarget.Rotation.Z
          );
      }

      this.Elapsed =
        this.ActualDuration;

      return;
    }

    this.Elapsed =
      this.Elapsed
        .Add(interval);

    // Clamping trims the last frame's interval so relative steps add up to exactly the full angle.
    // With a 1000 ms duration, X of 90 and 400 ms frames, the steps are 36, 36, then 18 degrees
    // (400 ms cut to 200), for a total of 90.
    if (this.Elapsed > this.ActualDuration)
    {
      interval -=
        this.Elapsed - this.ActualDuration;

      this.Elapsed =
        this.ActualDuration;
    }

    if (this.IsRelative == true)
    {
      // The share of the duration covered by this frame alone, since relative mode adds each step
      // to the current rotation.
      var progress =
        (float)(
          interval.TotalMilliseconds /
            this.ActualDuration.TotalMilliseconds
        );

      this.ActualTarget.Rotation =
        this.ActualTarget.Rotation
          .Translate(
            this.ActualX.HasValue
              ? MathAgent.ConvertDegreesToRadians(progress * (float)this.ActualX.Value)
              : 0,
            this.ActualY.HasValue
              ? MathAgent.ConvertDegreesToRadians(progress * (float)this.ActualY.Value)
              : 0,
            this.ActualZ.HasValue
              ? MathAgent.ConvertDegreesToRadians(progress * (float)this.ActualZ.Value)
              : 0
          );
    }
    else
    {
      // Absolute mode recomputes the angle from the share of the duration that has passed each
      // frame instead of adding steps. Enabled axes are overwritten, and disabled axes keep their
      // value.
      var interpolate =
        (float)(
          this.Elapsed.TotalMilliseconds /
            this.ActualDuration.TotalMilliseconds
        );

      // With a 1000 ms duration and X of 90, X is set to 22.5 degrees at 250 ms elapsed and to 90
      // at the end, whatever earlier frames set.
      this.ActualTarget.Rotation =
        new(
          this.ActualX.HasValue
            ? MathAgent.ConvertDegreesToRadians(interpolate * this.ActualX.Value)
            : this.ActualTarget.Rotation.X,
          this.ActualY.HasValue
            ? MathAgent.ConvertDegreesToRadians(interpolate * this.ActualY.Value)
            : this.ActualTarget.Rotation.Y,
          this.ActualZ.HasValue
            ? MathAgent.ConvertDegreesToRadians(interpolate * this.ActualZ.Value)
            : this.ActualTarget.Rotation.Z
        );
    }
  }
}

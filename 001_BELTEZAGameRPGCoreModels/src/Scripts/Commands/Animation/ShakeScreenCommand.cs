/*
 * Shakes the current scene's camera for a set time by writing a new random offset to Camera.Shake
 * on every update. Execute evaluates the duration once and resets Elapsed; a zero or negative
 * duration clears the shake at once and stops there. Each Update adds the frame interval to
 * Elapsed. It then either zeroes the shake once the duration is reached, or picks a fresh offset
 * for each axis from a random sign, a random factor and that axis's amplitude.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(ShakeScreenCommand), typeof(Command))]
public class ShakeScreenCommand : AnimationCommand
  , ISystemCommand
{
  private bool isAsynchronousOperation =
    false;

  /// <summary>
  /// Shake length in milliseconds, given directly or through a variable.
  /// </summary>
  private VariableOrValue shakeDuration =
    1000;

  /// <summary>
  /// Per-axis shake amplitude. Unlike the duration, these are re-evaluated on every update, so a
  /// variable changed mid-shake changes the strength at once.
  /// </summary>
  private VariableOrValue x =
    new VariableOrValue();

  private VariableOrValue y =
    new VariableOrValue();

  private VariableOrValue z =
    new VariableOrValue();



  /// <summary>
  /// Setter only: a TimeSpan is stored as whole milliseconds in ShakeDuration, so 1.5 seconds
  /// becomes 1500 and any fraction of a millisecond is dropped.
  /// </summary>
  [Obsolete()]
  public TimeSpan Duration
  {
    set
    {
      this.ShakeDuration =
        (int)value.TotalMilliseconds;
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

  public VariableOrValue ShakeDuration
  {
    get
    {
      return this.shakeDuration;
    }
    set
    {
      this.UpdateProperty(ref this.shakeDuration, value);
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
  /// Uses &lt;=, so it stays true while Elapsed equals ActualDuration exactly and turns false only
  /// once Elapsed passes it.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override bool Blocking => this.Elapsed <= this.ActualDuration;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Shake Screen";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override bool IsAsynchronous => this.IsAsynchronousOperation;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Shake Screen";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => ShakeScreenCommandOrder;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string SubCategory => "Screen";



  private TimeSpan ActualDuration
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

    this.Elapsed =
      TimeSpan.Zero;

    this.ActualDuration =
      TimeSpan.FromMilliseconds(
        this.ShakeDuration.EvaluateInteger(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        )
      );

    // Update is skipped, so no random offset is applied, and any offset left from before is
    // cleared.
    if (this.ActualDuration <= TimeSpan.Zero)
    {
      GameAgent.SceneEngine.Current.Camera.Shake =
        Vector3D.Zero;

      return;
    }

    // The first offset is applied immediately, since Elapsed is still zero.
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

    this.Elapsed =
      this.Elapsed
        .Add(interval);

    // Reaching the duration resets the offset to zero, so the camera settles back rather than
    // keeping the last random jolt.
    if (this.Elapsed >= this.ActualDuration)
    {
      GameAgent.SceneEngine.Current.Camera.Shake =
        Vector3D.Zero;
    }
    else
    {
      GameAgent.SceneEngine.Current.Camera.Shake = new(
        MathAgent.RandomNegation() * MathAgent.RandomFloat() * this.X.EvaluateFloatingPoint(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        ),
        MathAgent.RandomNegation() * MathAgent.RandomFloat() * this.Y.EvaluateFloatingPoint(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        ),
        MathAgent.RandomNegation() * MathAgent.RandomFloat() * this.Z.EvaluateFloatingPoint(
          this.LocalDataSource?.Variables,
          GameAgent.GlobalData.Variables
        )
      );
    }
  }
}

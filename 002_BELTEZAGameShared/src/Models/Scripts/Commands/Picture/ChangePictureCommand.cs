/*
 * Animates one user picture's color mask, height, hue shift, opacity, rotation, scale, width and
 * position toward target values over a set time. Execute resets the per-run state and evaluates
 * the duration and each target against local and global variables. It then calls SetupValues once
 * per property to get a final value and a per-millisecond delta. Each later Update adds delta
 * times the frame interval until Elapsed reaches ActualDuration, and then SetFinalValues sets the
 * exact final values. Execute must run before Update, because Update reads the deltas, finals and
 * localDataSource that Execute stores.
 */
using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes;
using Newtonsoft.Json;
using Adletec.Sonic;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Picture
{
  using static Newtonsoft.Json.JsonConvert;

  [JsonTypeRegistry(typeof(ChangePictureCommand), typeof(Command))]
  public class ChangePictureCommand : PictureCommand, ISystemCommand
  {
    #region Fields

    /// <summary>
    /// Evaluated as a whole number of milliseconds in Execute; for example, 500 gives a half-second
    /// change.
    /// </summary>
    private VariableOrValue adjustmentDuration = 0;
    private Color colorMask = Color.White;

    /// <summary>
    /// Per-millisecond rates set by SetupValues and added by Update each frame; they are zero for
    /// any property that is not enabled.
    /// </summary>
    private float deltaColorMaskR;
    private float deltaColorMaskG;
    private float deltaColorMaskB;
    private float deltaColorMaskA;

    private VariableOrValue height = 0;
    private float deltaHeight;

    private VariableOrValue hueShift = 0f;
    private float deltaHueShift;

    private bool isAsynchronousOperation = false;
    private bool isColorMaskEnabled = false;
    private bool isDeltaOperation = false;
    private bool isHeightEnabled = false;
    private bool isHueShiftEnabled = false;
    private bool isOpacityEnabled = false;
    private bool isRotationEnabled = false;
    private bool isScaleXEnabled = false;
    private bool isScaleYEnabled = false;
    private bool isWidthEnabled = false;
    private bool isXEnabled = false;
    private bool isYEnabled = false;

    private VariableOrValue opacity = 1f;
    private float deltaOpacity;

    private VariableOrValue rotation = 0f;
    private float deltaRotation;

    private VariableOrValue scaleX = 1f;
    private float deltaScaleX;

    private VariableOrValue scaleY = 1f;
    private float deltaScaleY;

    private VariableOrValue width = 0;
    private float deltaWidth;

    /// <summary>
    /// Target X position, evaluated in Execute as an absolute position or, in delta mode, as an
    /// offset added to the current X.
    /// </summary>
    private VariableOrValue x = 1f;
    private float deltaX;

    private VariableOrValue y = 1f;
    private float deltaY;

    /// <summary>
    /// Exact end values applied by SetFinalValues; null means the property is not enabled and must
    /// be left as it is.
    /// </summary>
    private float? finalColorMaskR;
    private float? finalColorMaskG;
    private float? finalColorMaskB;
    private float? finalColorMaskA;

    private float? finalHeight;

    private float? finalHueShift;

    private float? finalOpacity;

    private float? finalRotation;

    private float? finalScaleX;

    private float? finalScaleY;

    private float? finalWidth;

    private float? finalX;

    private float? finalY;

    /// <summary>
    /// Captured in Execute so that Update and SetFinalValues resolve the picture ID against the
    /// same local variables.
    /// </summary>
    private ILocalDataSource localDataSource;

    #endregion Fields

    #region Properties

    public VariableOrValue AdjustmentDuration
    {
      get => adjustmentDuration;
      set => UpdateProperty(ref adjustmentDuration, value);
    }

    public Color ColorMask
    {
      get => colorMask;
      set => UpdateProperty(ref colorMask, value);
    }

    public VariableOrValue Height
    {
      get => height;
      set => UpdateProperty(ref height, value);
    }

    public VariableOrValue HueShift
    {
      get => hueShift;
      set => UpdateProperty(ref hueShift, value);
    }

    public bool IsAsynchronousOperation
    {
      get => isAsynchronousOperation;
      set => UpdateProperty(ref isAsynchronousOperation, value);
    }

    public bool IsColorMaskEnabled
    {
      get => isColorMaskEnabled;
      set => UpdateProperty(ref isColorMaskEnabled, value);
    }

    public bool IsDeltaOperation
    {
      get => isDeltaOperation;
      set => UpdateProperty(ref isDeltaOperation, value);
    }

    public bool IsHeightEnabled
    {
      get => isHeightEnabled;
      set => UpdateProperty(ref isHeightEnabled, value);
    }

    public bool IsHueShiftEnabled
    {
      get => isHueShiftEnabled;
      set => UpdateProperty(ref isHueShiftEnabled, value);
    }

    public bool IsOpacityEnabled
    {
      get => isOpacityEnabled;
      set => UpdateProperty(ref isOpacityEnabled, value);
    }

    public bool IsRotationEnabled
    {
      get => isRotationEnabled;
      set => UpdateProperty(ref isRotationEnabled, value);
    }

    public bool IsScaleXEnabled
    {
      get => isScaleXEnabled;
      set => UpdateProperty(ref isScaleXEnabled, value);
    }

    public bool IsScaleYEnabled
    {
      get => isScaleYEnabled;
      set => UpdateProperty(ref isScaleYEnabled, value);
    }

    public bool IsWidthEnabled
    {
      get => isWidthEnabled;
      set => UpdateProperty(ref isWidthEnabled, value);
    }

    public bool IsXEnabled
    {
      get => isXEnabled;
      set => UpdateProperty(ref isXEnabled, value);
    }

    public bool IsYEnabled
    {
      get => isYEnabled;
      set => UpdateProperty(ref isYEnabled, value);
    }

    public VariableOrValue Opacity
    {
      get => opacity;
      set => UpdateProperty(ref opacity, value);
    }

    public VariableOrValue Rotation
    {
      get => rotation;
      set => UpdateProperty(ref rotation, value);
    }

    public VariableOrValue ScaleX
    {
      get => scaleX;
      set => UpdateProperty(ref scaleX, value);
    }

    public VariableOrValue ScaleY
    {
      get => scaleY;
      set => UpdateProperty(ref scaleY, value);
    }

    public VariableOrValue Width
    {
      get => width;
      set => UpdateProperty(ref width, value);
    }

    public VariableOrValue X
    {
      get => x;
      set => UpdateProperty(ref x, value);
    }

    public VariableOrValue Y
    {
      get => y;
      set => UpdateProperty(ref y, value);
    }

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override bool Blocking => Elapsed <= ActualDuration;

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Change Picture";

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override bool IsAsynchronous => isAsynchronousOperation;

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Change Picture";

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => ChangePictureOrder;

    /// <summary>
    /// Both are set in Execute; Elapsed grows by each Update interval and is compared against
    /// ActualDuration.
    /// </summary>
    private TimeSpan ActualDuration { get; set; }
    private TimeSpan Elapsed { get; set; }

    #endregion Properties

    #region Methods
    public override void Execute(object parameter)
    {
      // Cleared on every run because the fields keep their values between executions, and
      // SetupValues leaves them unset only when it is not reached.
      deltaY = 
        deltaX = 
          deltaWidth = 
            deltaScaleY = 
              deltaScaleX = 
                deltaRotation = 
                  deltaOpacity = 
                    deltaHueShift = 
                      deltaHeight = 
                        deltaColorMaskR =
                          deltaColorMaskG = 
                            deltaColorMaskB = 
                              deltaColorMaskA = 0f;

      // Null finals tell SetFinalValues to skip a property, so a property enabled in an earlier
      // run is not applied again.
      finalY = finalX = finalWidth = finalScaleY =
        finalScaleX = finalRotation = finalOpacity = finalHueShift = finalHeight = 
          finalColorMaskR = finalColorMaskG = finalColorMaskB = finalColorMaskA = null;

      localDataSource = parameter as ILocalDataSource;

      Elapsed = TimeSpan.Zero;
      // A missing data source gives null local variables, so only globals are used to evaluate the
      // duration.
      ActualDuration = TimeSpan.FromMilliseconds(AdjustmentDuration.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables));

      var userPicture = GetUserPicture(localDataSource?.Variables);
      // Setting Elapsed to ActualDuration makes the next Update go straight to SetFinalValues,
      // which changes nothing while the picture is missing.
      if (userPicture == null)
      {
        // Spoof success, but immediately stop in case the picture doesn't exist
        Elapsed = ActualDuration;
      }
      else
      {
        // Rotation is entered in degrees but stored on the picture in radians, so the target is
        // converted before SetupValues compares it with the current rotation.
        var angle = MathAgent.ConvertDegreesToRadians(Rotation.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables), false);

        // The four color channels share IsColorMaskEnabled and are clamped to 0..1. For example,
        // in delta mode a current red of 0.8 plus 0.5 becomes 1.
        SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskR, ref finalColorMaskR, userPicture.ColorMask.Red, ColorMask.Red, 0f, 1f);
        SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskG, ref finalColorMaskG, userPicture.ColorMask.Green, ColorMask.Green, 0f, 1f);
        SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskB, ref finalColorMaskB, userPicture.ColorMask.Blue, ColorMask.Blue, 0f, 1f);
        SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskA, ref finalColorMaskA, userPicture.ColorMask.Alpha, ColorMask.Alpha, 0f, 1f);

        // A picture with no explicit height uses its sprite frame height as the starting value;
        // width at 306 does the same.
        SetupValues(IsHeightEnabled, IsDeltaOperation, ref deltaHeight, ref finalHeight, userPicture.Height ?? userPicture.Image.SpriteFrameHeight, Height.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));
        SetupValues(IsHueShiftEnabled, IsDeltaOperation, ref deltaHueShift, ref finalHueShift, userPicture.HueShift, HueShift.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));
        SetupValues(IsOpacityEnabled, IsDeltaOperation, ref deltaOpacity, ref finalOpacity, userPicture.Opacity, Opacity.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));
        SetupValues(IsRotationEnabled, IsDeltaOperation, ref deltaRotation, ref finalRotation, userPicture.Rotation, angle);
        SetupValues(IsScaleXEnabled, IsDeltaOperation, ref deltaScaleX, ref finalScaleX, userPicture.Scale.X, ScaleX.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));
        SetupValues(IsScaleYEnabled, IsDeltaOperation, ref deltaScaleY, ref finalScaleY, userPicture.Scale.Y, ScaleY.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));
        SetupValues(IsWidthEnabled, IsDeltaOperation, ref deltaWidth, ref finalWidth, userPicture.Width ?? userPicture.Image.SpriteFrameWidth, Width.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));
        SetupValues(IsXEnabled, IsDeltaOperation, ref deltaX, ref finalX, userPicture.Position.X, X.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));
        SetupValues(IsYEnabled, IsDeltaOperation, ref deltaY, ref finalY, userPicture.Position.Y, Y.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));

        // Alpha is not checked, but all four color finals are set together, so three channels are
        // enough to detect an enabled mask.
        if (finalColorMaskB == null &&
          finalColorMaskG == null &&
          finalColorMaskR == null &&
          finalHeight == null &&
          finalHueShift == null &&
          finalOpacity == null &&
          finalRotation == null &&
          finalScaleX == null &&
          finalScaleY == null &&
          finalWidth == null &&
          finalX == null &&
          finalY == null)
        {
          // Nothing is being changed, so immediately stop
          Elapsed = ActualDuration;
        }

        // With a zero or negative duration the finals are applied now. Otherwise a zero-interval
        // Update adds nothing from the deltas, but it runs base.Update and applies the finals if
        // Elapsed was already set to ActualDuration above.
        if (ActualDuration <= TimeSpan.Zero)
        {
          // Immediately stop if the operation should happen right away
          SetFinalValues();
        }
        else
        {
          // Run for one frame to get things started
          Update(TimeSpan.Zero, TimeSpan.Zero);
        }
      }
    }

    /// <summary>
    /// Each frame adds interval milliseconds times each delta. For example, an opacity delta of
    /// 0.0005 over a 16 ms frame adds 0.008. Once the accumulated time reaches the duration,
    /// SetFinalValues sets the exact targets so that no rounding drift remains.
    /// </summary>
    public override void Update(TimeSpan interval, TimeSpan total)
    {
      base.Update(interval, total);

      Elapsed = Elapsed.Add(interval);
      if (Elapsed >= ActualDuration)
      {
        SetFinalValues();
      }
      else
      {
        // The picture is looked up again each frame because it may have been removed since
        // Execute.
        var userPicture = GetUserPicture(localDataSource?.Variables);

        if (userPicture == null)
        {
          // Abort early if the picture doesn't exist
          Elapsed = ActualDuration;
        }
        else
        {
          // ColorMask
          userPicture.ColorMask = userPicture.ColorMask.Add(
            deltaColorMaskR * (float)interval.TotalMilliseconds,
            deltaColorMaskG * (float)interval.TotalMilliseconds,
            deltaColorMaskB * (float)interval.TotalMilliseconds,
            deltaColorMaskA * (float)interval.TotalMilliseconds
          );

          // HueShift
          userPicture.HueShift += deltaHueShift * (float)interval.TotalMilliseconds;

          // Opacity
          userPicture.Opacity += deltaOpacity * (float)interval.TotalMilliseconds;

          // Position
          userPicture.Position = userPicture.Position.Translate(
            deltaX * (float)interval.TotalMilliseconds,
            deltaY * (float)interval.TotalMilliseconds
          );

          // Rotation
          userPicture.Rotation += deltaRotation * (float)interval.TotalMilliseconds;

          // Scale
          userPicture.Scale = userPicture.Scale.Translate(
            deltaScaleX * (float)interval.TotalMilliseconds,
            deltaScaleY * (float)interval.TotalMilliseconds
          );

          // Height and width are written only when enabled, because writing them otherwise would
          // replace a null explicit size with the sprite frame size.
          if (IsHeightEnabled)
          {
            userPicture.Height = (userPicture.Height ?? userPicture.Image.SpriteFrameHeight) + deltaHeight * (float)interval.TotalMilliseconds;
          }

          if (IsWidthEnabled)
          {
            userPicture.Width = (userPicture.Width ?? userPicture.Image.SpriteFrameWidth) + deltaWidth * (float)interval.TotalMilliseconds;
          }
        }
      }
    }

    /// <summary>
    /// Sets every enabled property to its exact final value and leaves the others unchanged. It
    /// does nothing if the picture no longer exists.
    /// </summary>
    private void SetFinalValues()
    {
      var userPicture = GetUserPicture(localDataSource?.Variables);
      if (userPicture != null)
      {
        // All four finals are non-null here whenever the mask was enabled during setup, so .Value
        // is read only in that case.
        userPicture.ColorMask = IsColorMaskEnabled ? new Color(finalColorMaskR.Value, finalColorMaskG.Value, finalColorMaskB.Value, finalColorMaskA.Value) : userPicture.ColorMask;
        userPicture.Height = finalHeight ?? userPicture.Height;
        userPicture.HueShift = finalHueShift ?? userPicture.HueShift;
        userPicture.Opacity = finalOpacity ?? userPicture.Opacity;
        // X and Y are written in two steps so that each axis can be set alone while the other
        // keeps its current value; scale at 414 works the same way.
        userPicture.Position = finalX.HasValue ? new Vector2D(finalX.Value, userPicture.Position.Y) : userPicture.Position;
        userPicture.Position = finalY.HasValue ? new Vector2D(userPicture.Position.X, finalY.Value) : userPicture.Position;
        userPicture.Rotation = finalRotation ?? userPicture.Rotation;
        userPicture.Scale = finalScaleX.HasValue ? new Vector2D(finalScaleX.Value, userPicture.Scale.Y) : userPicture.Scale;
        userPicture.Scale = finalScaleY.HasValue ? new Vector2D(userPicture.Scale.X, finalScaleY.Value) : userPicture.Scale;
        userPicture.Width = finalWidth ?? userPicture.Width;
      }
    }

    /// <summary>
    /// Turns one property's target into a final value and a linear per-millisecond rate. For
    /// example, with a current opacity of 0.2, a value of 0.5 and 1000 ms, delta mode gives a final
    /// of 0.7 and a rate of 0.0005, while absolute mode gives a final of 0.5 and a rate of 0.0003.
    /// </summary>
    private void SetupValues(bool isEnabled, bool isDelta, ref float delta, ref float? final, float current, float value, float? minimum = null, float? maximum = null)
    {
      if (!isEnabled)
      {
        delta = 0f;
        final = null;
      }
      else
      {
        if (isDelta)
        {
          // Account for already-present values
          final = current + value;
        }
        else
        {
          final = value;
        }

        // Clamping comes after the delta is added, so the bounds limit the result and not the
        // entered value.
        if (minimum != null)
        {
          final = MathF.Max(minimum.Value, final.Value);
        }

        if (maximum != null)
        {
          final = MathF.Min(maximum.Value, final.Value);
        }

        // ActualDuration must already be set. Dividing by at least 1 avoids a zero divisor when
        // the duration is zero; in that case Execute applies the finals directly.
        delta = (final.Value - current) / MathF.Max(1, (float)ActualDuration.TotalMilliseconds);
      }
    }
    #endregion Methods
  }
}

/*
 * Animates a script-chosen video from its current on-screen state toward target position, size,
 * colour mask, hue shift, opacity, rotation and volume over a duration, and sets its fullscreen
 * and looping switches at once. Execute reads the video's current state, uses SetupValues to turn
 * each enabled property into a target plus a per-millisecond rate, and then takes the first step.
 * Each later Update adds rate times elapsed milliseconds until the duration runs out, and
 * SetFinalValues then snaps every enabled property to its exact target. The rates, targets,
 * Position, Size, Elapsed, ActualDuration and the captured data source are per-run state shared by
 * the three methods, so Execute must run before any Update.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Video
{
    [JsonTypeRegistry(typeof(ChangeVideoCommand), typeof(Command))]
    public class ChangeVideoCommand : VideoCommand, ISystemCommand
    {
        /// <summary>
        /// Evaluated as whole milliseconds in Execute. A value of zero or less applies the targets
        /// at once without interpolating.
        /// </summary>
        private VariableOrValue adjustmentDuration = 0;

        public VariableOrValue AdjustmentDuration
        {
            get => adjustmentDuration;
            set => UpdateProperty(ref adjustmentDuration, value);
        }

        /// <summary>
        /// Runtime progress is ignored by both serializers, so only the configured properties are
        /// saved. The script waits on this command until Elapsed reaches ActualDuration.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override bool Blocking => Elapsed < ActualDuration;

        private Color colorMask = Color.White;

        public Color ColorMask
        {
            get => colorMask;
            set => UpdateProperty(ref colorMask, value);
        }

        /// <summary>
        /// Per-millisecond rates of change set by SetupValues. A rate is 0 when its property is
        /// disabled, so Update adds nothing for it.
        /// </summary>
        private float deltaColorMaskR;
        private float deltaColorMaskG;
        private float deltaColorMaskB;
        private float deltaColorMaskA;
        private float deltaHeight;
        private float deltaHueShift;
        private float deltaOpacity;
        private float deltaRotation;
        private float deltaVolume;
        private float deltaWidth;
        private float deltaX;
        private float deltaY;

        /// <summary>
        /// With relative coordinates the default of 1 is the full screen resolution. In delta mode
        /// it is the change added to the current size.
        /// </summary>
        private VariableOrValue height = 1f;

        public VariableOrValue Height
        {
            get => height;
            set => UpdateProperty(ref height, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string HelpTopic => "Commands/Change Video";

        private VariableOrValue hueShift = 0f;

        public VariableOrValue HueShift
        {
            get => hueShift;
            set => UpdateProperty(ref hueShift, value);
        }

        private bool isColorMaskEnabled = false;

        public bool IsColorMaskEnabled
        {
            get => isColorMaskEnabled;
            set => UpdateProperty(ref isColorMaskEnabled, value);
        }

        /// <summary>
        /// When true, each enabled value is added to the video's current value rather than
        /// replacing it.
        /// </summary>
        private bool isDeltaOperation = false;

        public bool IsDeltaOperation
        {
            get => isDeltaOperation;
            set => UpdateProperty(ref isDeltaOperation, value);
        }

        private bool isFullscreenEnabled = false;

        public bool IsFullscreenEnabled
        {
            get => isFullscreenEnabled;
            set => UpdateProperty(ref isFullscreenEnabled, value);
        }

        private bool isHeightEnabled = false;

        private bool isHueShiftEnabled = false;

        public bool IsHueShiftEnabled
        {
            get => isHueShiftEnabled;
            set => UpdateProperty(ref isHueShiftEnabled, value);
        }

        private bool isLoopingEnabled = false;

        private bool isOpacityEnabled = false;

        public bool IsOpacityEnabled
        {
            get => isOpacityEnabled;
            set => UpdateProperty(ref isOpacityEnabled, value);
        }

        private bool isRotationEnabled = false;

        public bool IsRotationEnabled
        {
            get => isRotationEnabled;
            set => UpdateProperty(ref isRotationEnabled, value);
        }

        private bool isVolumeEnabled = false;

        private bool isWidthEnabled = false;

        private bool isXEnabled = false;

        private bool isYEnabled = false;

        public bool IsHeightEnabled
        {
            get => isHeightEnabled;
            set => UpdateProperty(ref isHeightEnabled, value);
        }

        public bool IsLoopingEnabled
        {
            get => isLoopingEnabled;
            set => UpdateProperty(ref isLoopingEnabled, value);
        }

        public bool IsVolumeEnabled
        {
            get => isVolumeEnabled;
            set => UpdateProperty(ref isVolumeEnabled, value);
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

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => "Change Video";

        /// <summary>
        /// Evaluated against local and global switches in Execute, and applied only when
        /// IsFullscreenEnabled is set.
        /// </summary>
        private SwitchOrValue isFullscreen = true;
        private SwitchOrValue isLooping = false;

        public SwitchOrValue IsFullscreen
        {
            get => isFullscreen;
            set => UpdateProperty(ref isFullscreen, value);
        }

        public SwitchOrValue IsLooping
        {
            get => isLooping;
            set => UpdateProperty(ref isLooping, value);
        }

        /// <summary>
        /// When true, X, Y, Width and Height are fractions of the screen resolution. When false
        /// they are whole pixels.
        /// </summary>
        private bool isRelativeCoordinates = true;

        public bool IsRelativeCoordinates
        {
            get => isRelativeCoordinates;
            set => UpdateProperty(ref isRelativeCoordinates, value);
        }

        public VariableOrValue Opacity
        {
            get => opacity;
            set => UpdateProperty(ref opacity, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override int SortOrder => ChangeVideoOrder;

        public VariableOrValue Rotation
        {
            get => rotation;
            set => UpdateProperty(ref rotation, value);
        }

        public VariableOrValue Volume
        {
            get => volume;
            set => UpdateProperty(ref volume, value);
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

        /// <summary>
        /// Exact targets that SetFinalValues applies at the end. Each one is null when its property
        /// is disabled.
        /// </summary>
        private float? finalColorMaskR;
        private float? finalColorMaskG;
        private float? finalColorMaskB;
        private float? finalColorMaskA;
        private float? finalHeight;
        private float? finalHueShift;
        private float? finalOpacity;
        private float? finalRotation;
        private float? finalVolume;
        private float? finalWidth;
        private float? finalX;
        private float? finalY;

        /// <summary>
        /// Captured from the Execute parameter so Update and SetFinalValues can evaluate
        /// expressions against the same local variables. If the parameter does not implement
        /// ILocalDataSource, this is null and null is passed as the local set.
        /// </summary>
        private ILocalDataSource localDataSource;

        private VariableOrValue opacity = 1f;
        private VariableOrValue rotation = 0f;

        private TimeSpan ActualDuration { get; set; }

        private TimeSpan Elapsed { get; set; }

        /// <summary>
        /// Position and Size keep the interpolated rectangle as floats. Per-tick fractions build up
        /// here and are truncated to whole pixels only when they are sent to the video.
        /// </summary>
        private Vector2D Position { get; set; }

        private Vector2D Size { get; set; }
        private VariableOrValue volume = 1f;
        private VariableOrValue width = 1f;
        private VariableOrValue x = 0f;
        private VariableOrValue y = 0f;

        public override void Execute(object parameter)
        {
            // Clears every rate and target left from an earlier run of this command instance.
            deltaY = deltaX = deltaHeight = deltaWidth = deltaRotation = deltaOpacity = deltaHueShift = deltaColorMaskR = deltaColorMaskG = deltaColorMaskB = deltaColorMaskA = 0f;
            finalColorMaskA = finalColorMaskB = finalColorMaskG = finalColorMaskR = finalHueShift = finalOpacity = finalRotation = finalWidth = finalHeight = finalX = finalY = default;

            localDataSource = parameter as ILocalDataSource;
            Elapsed = TimeSpan.Zero;
            // For example, a duration of 500 gives 500 ms.
            ActualDuration = TimeSpan.FromMilliseconds(AdjustmentDuration.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables));

            int videoID = ID.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

            // If the video is not in use, Elapsed jumps to the end so the command stops blocking,
            // and nothing is changed.
            if (!GameAgent.Video.IsUsed(videoID))
            {
                Elapsed = ActualDuration;

                return;
            }

            Rectangle2D destination;

            // For example, X = 0.25 and Width = 0.5 at 1920 pixels wide give x = 480 and width =
            // 960 after truncation to int.
            if (IsRelativeCoordinates)
            {
                destination = new Rectangle2D
                (
                    (int)(X.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables) * GameAgent.Graphics.Resolution.Width),
                    (int)(Y.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables) * GameAgent.Graphics.Resolution.Height),
                    (int)(Width.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables) * GameAgent.Graphics.Resolution.Width),
                    (int)(Height.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables) * GameAgent.Graphics.Resolution.Height)
                );
            }
            else
            {
                destination = new Rectangle2D
                (
                    X.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables),
                    Y.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables),
                    Width.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables),
                    Height.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables)
                );
            }

            VideoPlaybackDetails videoDetails = GameAgent.Video.GetPlaybackDetails(videoID);

            // X and Y name the top-left corner, while the video is placed by its centre, as
            // PlayVideoCommand places it: the position moves by half the size the video ends with
            // (in delta mode, by half the change of size).
            int halfWidth = (IsWidthEnabled ? destination.Width : IsDeltaOperation ? 0 : videoDetails.ScreenRectangle?.Width ?? 0) / 2;
            // Integer division drops the odd pixel, so a width of 961 gives 480.
            int halfHeight = (IsHeightEnabled ? destination.Height : IsDeltaOperation ? 0 : videoDetails.ScreenRectangle?.Height ?? 0) / 2;
            // Continuing the example, a top-left x of 480 with a width of 960 becomes a centre x
            // of 960.
            destination = destination.Translate(halfWidth, halfHeight);

            // Start values for the float accumulators that Update moves.
            Position = new Vector2D(videoDetails.ScreenRectangle?.X ?? 0f, videoDetails.ScreenRectangle?.Y ?? 0f);
            Size = new Vector2D(videoDetails.ScreenRectangle?.Width ?? 0f, videoDetails.ScreenRectangle?.Height ?? 0f);

            // Rotation is written in degrees and converted to radians, the unit compared with the
            // video's current rotation.
            float targetRotation = MathAgent.ConvertDegreesToRadians(Rotation.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));

            // Colour channels are clamped to 0–1. In delta mode a current red of 0.8 plus 0.5
            // gives 1.3, which clamps to 1, so the rate covers only the 0.2 that is left.
            SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskR, ref finalColorMaskR, videoDetails.ColorMask.Red, ColorMask.Red, 0f, 1f);

            SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskG, ref finalColorMaskG, videoDetails.ColorMask.Green, ColorMask.Green, 0f, 1f);

            SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskB, ref finalColorMaskB, videoDetails.ColorMask.Blue, ColorMask.Blue, 0f, 1f);

            SetupValues(IsColorMaskEnabled, IsDeltaOperation, ref deltaColorMaskA, ref finalColorMaskA, videoDetails.ColorMask.Alpha, ColorMask.Alpha, 0f, 1f);

            // Size and position targets use the scaled, centre-shifted destination and are not
            // clamped.
            SetupValues(IsHeightEnabled, IsDeltaOperation, ref deltaHeight, ref finalHeight, videoDetails.ScreenRectangle?.Height ?? 0f, destination.Height);

            SetupValues(IsHueShiftEnabled, IsDeltaOperation, ref deltaHueShift, ref finalHueShift, videoDetails.HueShift, HueShift.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));

            SetupValues(IsOpacityEnabled, IsDeltaOperation, ref deltaOpacity, ref finalOpacity, videoDetails.Opacity, Opacity.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));

            SetupValues(IsRotationEnabled, IsDeltaOperation, ref deltaRotation, ref finalRotation, videoDetails.Rotation, targetRotation);

            SetupValues(IsWidthEnabled, IsDeltaOperation, ref deltaWidth, ref finalWidth, videoDetails.ScreenRectangle?.Width ?? 0f, destination.Width);

            SetupValues(IsVolumeEnabled, IsDeltaOperation, ref deltaVolume, ref finalVolume, videoDetails.Volume, Volume.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables));

            SetupValues(IsXEnabled, IsDeltaOperation, ref deltaX, ref finalX, videoDetails.ScreenRectangle?.X ?? 0f, destination.X);

            SetupValues(IsYEnabled, IsDeltaOperation, ref deltaY, ref finalY, videoDetails.ScreenRectangle?.Y ?? 0f, destination.Y);

            // Fullscreen and looping are on/off states, so they are set once here and not
            // interpolated. Null is passed for either one when it is disabled.
            GameAgent.Video.Adjust
            (
                videoID,
                IsFullscreenEnabled ? IsFullscreen.Evaluate(localDataSource?.Switches, GameAgent.GlobalData.Switches) : null,
                default,
                default,
                default,
                default,
                default,
                default,
                IsLoopingEnabled ? IsLooping.Evaluate(localDataSource?.Switches, GameAgent.GlobalData.Switches) : null
            );

            // When no interpolated property is enabled, Elapsed jumps to the end so the command
            // does not block for the duration.
            if (finalColorMaskB == null && finalColorMaskG == null && finalColorMaskR == null && finalHueShift == null && finalOpacity == null && finalRotation == null && finalVolume == null && finalWidth == null && finalHeight == null && finalX == null && finalY == null)
            {
                Elapsed = ActualDuration;
            }

            // A duration of zero or less would leave nothing to interpolate, so the targets are
            // applied directly.
            if (ActualDuration <= TimeSpan.Zero)
            {
                SetFinalValues();
            }
            else
            {
                // A zero-length step sends the starting rectangle at once. If the check above
                // already ended the run, it goes straight to SetFinalValues.
                Update(TimeSpan.Zero, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Advances the run by one frame: adds the interval to Elapsed, then either snaps to the
        /// targets or applies rate times interval milliseconds. base.Update runs first on every
        /// call.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            Elapsed += interval;

            // The last interval may overshoot the duration. Snapping to exact targets removes both
            // that overshoot and the drift that builds up from the per-tick additions.
            if (Elapsed >= ActualDuration)
            {
                SetFinalValues();
            }
            else
            {
                // The ID is evaluated again on each tick, against the data source captured in
                // Execute.
                int videoID = ID.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

                if (!GameAgent.Video.IsUsed(videoID))
                {
                    Elapsed = ActualDuration;

                    return;
                }

                VideoPlaybackDetails videoDetails = GameAgent.Video.GetPlaybackDetails(videoID);

                // Accumulating in floats keeps slow moves alive. A rate of 0.05 px/ms over a 16 ms
                // tick gives 0.8 px, which would be lost if it were truncated on every step.
                Position = Position.Translate(deltaX * (float)interval.TotalMilliseconds, deltaY * (float)interval.TotalMilliseconds);
                Size = Size.Translate(deltaWidth * (float)interval.TotalMilliseconds, deltaHeight * (float)interval.TotalMilliseconds);

                Rectangle2D destination = new Rectangle2D((int)Position.X, (int)Position.Y, (int)Size.X, (int)Size.Y);

                // Colour mask, hue shift, opacity, volume and rotation are read back from the
                // video on each tick, and rate times interval is added to them. Disabled
                // properties have rate 0, so they are sent back unchanged.
                GameAgent.Video.Adjust
                (
                    videoID,
                    default,
                    screenRectangle: destination,
                    colorMask: videoDetails.ColorMask.Add(deltaColorMaskR * (float)interval.TotalMilliseconds, deltaColorMaskG * (float)interval.TotalMilliseconds, deltaColorMaskB * (float)interval.TotalMilliseconds, deltaColorMaskA * (float)interval.TotalMilliseconds),
                    hueShift: videoDetails.HueShift + (deltaHueShift * (float)interval.TotalMilliseconds),
                    opacity: videoDetails.Opacity + (deltaOpacity * (float)interval.TotalMilliseconds),
                    volume: videoDetails.Volume + (deltaVolume * (float)interval.TotalMilliseconds),
                    rotation: videoDetails.Rotation + (deltaRotation * (float)interval.TotalMilliseconds)
                );
            }
        }

        /// <summary>
        /// Applies the exact targets stored by SetupValues. Properties whose target is null are
        /// passed as null, or kept at the video's current value in the case of the rectangle.
        /// </summary>
        private void SetFinalValues()
        {
            int videoID = ID.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

            if (!GameAgent.Video.IsUsed(videoID))
            {
                Elapsed = ActualDuration;

                return;
            }

            VideoPlaybackDetails videoDetails = GameAgent.Video.GetPlaybackDetails(videoID);

            // Disabled axes fall back to the video's current rectangle. An enabled X or Y target
            // is the centre-shifted value from Execute.
            Rectangle2D destination = new
            (
                (int)(finalX ?? videoDetails.ScreenRectangle?.X ?? 0),
                (int)(finalY ?? videoDetails.ScreenRectangle?.Y ?? 0),
                (int)(finalWidth ?? videoDetails.ScreenRectangle?.Width ?? 0),
                (int)(finalHeight ?? videoDetails.ScreenRectangle?.Height ?? 0)
            );

            // The colour mask is built only when it is enabled, because that is the only case in
            // which SetupValues gives its four channel targets a value.
            GameAgent.Video.Adjust
            (
                videoID,
                default,
                destination,
                IsColorMaskEnabled ? new Color(finalColorMaskR.Value, finalColorMaskG.Value, finalColorMaskB.Value, finalColorMaskA.Value) : null,
                finalHueShift,
                finalOpacity,
                finalVolume,
                finalRotation,
                default
            );
        }

        /// <summary>
        /// Turns one property into a target and a per-millisecond rate. A disabled property gets
        /// rate 0 and a null target. Otherwise the target is the value, or current plus value in
        /// delta mode, clamped to the optional bounds. The rate is (target − current) divided by
        /// the duration in ms. ActualDuration must already be set.
        /// </summary>
        private void SetupValues(bool isEnabled, bool isDelta, ref float delta, ref float? final, float current, float value, float? minimum = default, float? maximum = default)
        {
            if (!isEnabled)
            {
                delta = 0f;
                final = default;

                return;
            }

            if (isDelta)
            {
                final = current + value;
            }
            else
            {
                final = value;
            }

            if (minimum.HasValue)
            {
                final = MathF.Max(minimum.Value, final.Value);
            }

            if (maximum.HasValue)
            {
                final = MathF.Min(maximum.Value, final.Value);
            }

            // Dividing by at least 1 avoids a division by zero when the duration is 0. For
            // example, opacity going from 1 to 0 over 500 ms gives a rate of −0.002 per ms, so
            // after 250 ms the opacity is 0.5.
            delta = (final.Value - current) / MathF.Max(1f, (float)ActualDuration.TotalMilliseconds);
        }
    }
}

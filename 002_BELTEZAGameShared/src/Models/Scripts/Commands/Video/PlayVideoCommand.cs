using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Video
{
    /// <summary>
    /// Plays a video in the background.
    /// </summary>
    [JsonTypeRegistry(typeof(PlayVideoCommand), typeof(Command))]
    public class PlayVideoCommand : VideoCommand, ISystemCommand
    {
        #region Fields

        /// <summary>
        /// Defaults describe a full-screen, untinted, fully opaque video at full volume that plays
        /// once and fills the whole resolution.
        /// </summary>
        private Color colorMask = Color.White;
        private VariableOrValue height = 1f;
        private VariableOrValue hueShift = 0f;
        private SwitchOrValue isFullscreen = true;
        private SwitchOrValue isLooping = false;
        /// <summary>
        /// Plain bool rather than SwitchOrValue, so relative or absolute coordinates are fixed when
        /// the script is edited and cannot come from a switch.
        /// </summary>
        private bool isRelativeCoordinates = true;
        private VariableOrValue opacity = 1f;
        private VariableOrValue rotation = 0f;
        private string videoFile;
        private VariableOrValue volume = 1f;
        private VariableOrValue width = 1f;
        private VariableOrValue x = 0f;
        private VariableOrValue y = 0f;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the color mask to apply over the video.
        /// </summary>
        public Color ColorMask { get => this.colorMask; set => this.UpdateProperty(ref this.colorMask, value); }

        /// <summary>
        /// Gets or sets the height of the bounds of the video.
        /// </summary>
        public VariableOrValue Height { get => this.height; set => this.UpdateProperty(ref this.height, value); }

        /// <summary>
        /// Gets or sets the value of the degrees to change the hue by.
        /// </summary>
        /// <value>The hue shift.</value>
        public VariableOrValue HueShift { get => this.hueShift; set => this.UpdateProperty(ref this.hueShift, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the video should be presented full screen.
        /// </summary>
        public SwitchOrValue IsFullscreen { get => this.isFullscreen; set => this.UpdateProperty(ref this.isFullscreen, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the video should play over and over.
        /// </summary>
        public SwitchOrValue IsLooping { get => this.isLooping; set => this.UpdateProperty(ref this.isLooping, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the coordinates are relative to the current resolution or not.
        /// </summary>
        public bool IsRelativeCoordinates { get => this.isRelativeCoordinates; set => this.UpdateProperty(ref this.isRelativeCoordinates, value); }

        /// <summary>
        /// Gets or sets the value of the opacity of the video.
        /// </summary>
        public VariableOrValue Opacity { get => this.opacity; set => this.UpdateProperty(ref this.opacity, value); }

        /// <summary>
        /// Gets or sets the value of the rotation to apply to the video.
        /// </summary>
        public VariableOrValue Rotation { get => this.rotation; set => this.UpdateProperty(ref this.rotation, value); }

        /// <summary>
        /// Gets or sets the video file or variable.
        /// </summary>
        public string VideoFile { get => this.videoFile; set => this.UpdateProperty(ref this.videoFile, value); }

        /// <summary>
        /// Gets or sets the volume of the video.
        /// </summary>
        public VariableOrValue Volume { get => this.volume; set => this.UpdateProperty(ref this.volume, value); }

        /// <summary>
        /// Gets or sets the width of the bounds of video.
        /// </summary>
        public VariableOrValue Width { get => this.width; set => this.UpdateProperty(ref this.width, value); }

        /// <summary>
        /// Gets or sets the X-coordinate of the bounds of the video.
        /// </summary>
        public VariableOrValue X { get => this.x; set => this.UpdateProperty(ref this.x, value); }

        /// <summary>
        /// Gets or sets the Y-coordinate of the bounds of the video.
        /// </summary>
        public VariableOrValue Y { get => this.y; set => this.UpdateProperty(ref this.y, value); }

        /// <summary>
        /// Gets the help topic from another assembly when a command-specific help topic is requested.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Play Video";

        /// <summary>
        /// Gets the name to display to users to identify this command to the end user.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Play Video";

        /// <summary>
        /// Gets a value to sort the command if no other sort criteria is more important.
        /// </summary>
        /// <returns>The <see cref="int" /> sort value.</returns>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => PlayVideoOrder; // first in group

        #endregion Properties

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter used by this command.</param>
        public override void Execute(object parameter)
        {
            // Local variables and switches are null when the parameter is not an ILocalDataSource;
            // every evaluation below then falls back to the global arrays alone.
            Variable[] localVariables = (parameter as ILocalDataSource)?.Variables;
            bool[] localSwitches = (parameter as ILocalDataSource)?.Switches;
            bool[] globalSwitches = GameAgent.GlobalData.Switches;
            Variable[] globalVariables = GameAgent.GlobalData.Variables;
            // When the resource has no value, nothing is played and no earlier video is touched.
            VideoResource video = new VideoResource(this.VideoFile);
            if (video.Value != null)
            {
                Rectangle2D bounds;
                // Relative values are fractions of the current resolution. For example, at 1920 by
                // 1080, X 0.25 and Width 0.5 give a left edge of 480 and a width of 960; the
                // product is truncated toward zero by the int cast.
                if (this.IsRelativeCoordinates)
                {
                    bounds = new Rectangle2D(
                        (int)(this.X.EvaluateFloatingPoint(localVariables, globalVariables) * GameAgent.Graphics.Resolution.Width),
                        (int)(this.Y.EvaluateFloatingPoint(localVariables, globalVariables) * GameAgent.Graphics.Resolution.Height),
                        (int)(this.Width.EvaluateFloatingPoint(localVariables, globalVariables) * GameAgent.Graphics.Resolution.Width),
                        (int)(this.Height.EvaluateFloatingPoint(localVariables, globalVariables) * GameAgent.Graphics.Resolution.Height));
                }
                else
                {
                    // Absolute coordinates are taken as whole pixels and are not scaled by the
                    // resolution.
                    bounds = new Rectangle2D(
                        this.X.EvaluateInteger(localVariables, globalVariables),
                        this.Y.EvaluateInteger(localVariables, globalVariables),
                        this.Width.EvaluateInteger(localVariables, globalVariables),
                        this.Height.EvaluateInteger(localVariables, globalVariables));
                }

                // Shifting by half the size moves the rectangle's position from the top-left
                // corner to the centre. For example, a rectangle at (480, 0) that is 960 by 1080
                // becomes (960, 540). Integer division drops the half pixel for odd sizes.
                // Removing this line moves every video up and to the left by half its size.
                bounds = bounds.Translate(bounds.Width / 2, bounds.Height / 2);
                // The ID is evaluated here, so a variable-based ID picks up the variable's value
                // at the moment the command runs.
                GameAgent.Video.Play(
                    this.GetID(localVariables),
                    video,
                    this.IsFullscreen.Evaluate(localSwitches, globalSwitches),
                    bounds,
                    this.ColorMask,
                    this.HueShift.EvaluateFloatingPoint(localVariables, globalVariables),
                    this.Opacity.EvaluateFloatingPoint(localVariables, globalVariables),
                    this.Volume.EvaluateFloatingPoint(localVariables, globalVariables),
                    MathAgent.ConvertDegreesToRadians(this.Rotation.EvaluateFloatingPoint(localVariables, globalVariables), true),
                    this.IsLooping.Evaluate(localSwitches, globalSwitches));
            }
        }

        #endregion Methods
    }
}

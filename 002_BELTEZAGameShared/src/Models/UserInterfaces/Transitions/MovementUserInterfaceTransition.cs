using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Transitions;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Transitions
{
    /// <summary>
    /// Defines a user interface transition effect that causes the UI to move.
    /// </summary>
    [JsonTypeRegistry(typeof(MovementUserInterfaceTransition), typeof(BaseUserInterfaceTransition), typeof(BaseTransition), typeof(ITransition))]
    public class MovementUserInterfaceTransition : BaseUserInterfaceTransition
    {
        /// <summary>
        /// The pixel fields are used only when UseRelativeCoordinates is false; the relative fields
        /// are used only when it is true.
        /// </summary>
        private int endPixelX;
        private int endPixelY;
        private float endRelativeX;
        private float endRelativeY;
        private int startPixelX;
        private int startPixelY;
        private float startRelativeX;
        private float startRelativeY;
        /// <summary>
        /// Relative mode is the default, so a new instance ignores the pixel fields until this is
        /// turned off.
        /// </summary>
        private bool useRelativeCoordinates = true;


        /// <summary>
        /// Gets or sets the end pixel x position
        /// </summary>
        public int EndPixelX
        {
            get => endPixelX;
            set => UpdateProperty(ref endPixelX, value);
        }

        /// <summary>
        /// Gets or sets the end pixel y position
        /// </summary>
        public int EndPixelY
        {
            get => endPixelY;
            set => UpdateProperty(ref endPixelY, value);
        }

        /// <summary>
        /// Gets or sets the end relative x position
        /// </summary>
        public float EndRelativeX
        {
            get => endRelativeX;
            set => UpdateProperty(ref endRelativeX, value);
        }

        /// <summary>
        /// Gets or sets the end relative y position
        /// </summary>
        public float EndRelativeY
        {
            get => endRelativeY;
            set => UpdateProperty(ref endRelativeY, value);
        }

        /// <summary>
        /// Gets or sets the start pixel x position
        /// </summary>
        public int StartPixelX
        {
            get => startPixelX;
            set => UpdateProperty(ref startPixelX, value);
        }

        /// <summary>
        /// Gets or sets the start pixel y position
        /// </summary>
        public int StartPixelY
        {
            get => startPixelY;
            set => UpdateProperty(ref startPixelY, value);
        }

        /// <summary>
        /// Gets or sets the start relative x position
        /// </summary>
        public float StartRelativeX
        {
            get => startRelativeX;
            set => UpdateProperty(ref startRelativeX, value);
        }

        /// <summary>
        /// Gets or sets the start relative y position
        /// </summary>
        public float StartRelativeY
        {
            get => startRelativeY;
            set => UpdateProperty(ref startRelativeY, value);
        }

        /// <summary>
        /// Gets or sets a flag specifying whether or not to attempt to relatively map 4:3 coordinates do the current resolution
        /// </summary>
        public bool UseRelativeCoordinates
        {
            get => useRelativeCoordinates;
            set => UpdateProperty(ref useRelativeCoordinates, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => "Movement";

        /// <inheritdoc />
        public override void Render()
        {
            // Render draws nothing once Elapsed reaches Duration, and a zero Duration never draws
            // at all.
            if (Elapsed < Duration)
            {
                // Progress is a fraction of Duration; for example 300 ms of 1200 ms gives 0.25.
                var percentage = (float)(Elapsed.TotalMilliseconds / Duration.TotalMilliseconds);
                int x;
                int y;

                if (UseRelativeCoordinates)
                {
                    // Each relative value is a fraction of the screen size, cut to an int before
                    // interpolating. For example, with Width 800 and StartRelativeX 0.5, the start
                    // is 400, and with EndRelativeX 0 the end is 0, so at 0.25 progress x is about
                    // 300.
                    x = MathAgent.Interpolate((int)(GameAgent.Graphics.Width * StartRelativeX), (int)(GameAgent.Graphics.Width * EndRelativeX), percentage);
                    y = MathAgent.Interpolate((int)(GameAgent.Graphics.Height * StartRelativeY), (int)(GameAgent.Graphics.Height * EndRelativeY), percentage);
                }
                else
                {
                    x = MathAgent.Interpolate(StartPixelX, EndPixelX, percentage);
                    y = MathAgent.Interpolate(StartPixelY, EndPixelY, percentage);
                }

                // Only the position moves; the size is always the full screen, and the draw is not
                // tinted.
                GameAgent.Graphics.Draw(RenderTarget.Temporary, new Rectangle2D(x, y, GameAgent.Graphics.Width, GameAgent.Graphics.Height), Color.White);
            }
        }
    }
}

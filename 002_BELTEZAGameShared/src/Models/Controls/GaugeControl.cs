namespace BELTEZA.Game.Shared.Models.Controls
{
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Extensions;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Resources;
    using System;
    using System.Linq;

    /// <summary>
    /// Provides an instance of <see cref="IGaugeControl"/> that renders a gauge.
    /// </summary>
    public class GaugeControl : ContextualControl, IGaugeControl
    {
        /// <summary>
        /// <inheritdoc cref="IGaugeControl.Anchor"/>
        /// </summary>
        private Alignment anchor = Alignment.Start;

        /// <summary>
        /// Gets the texture object to display the end segment with.
        /// </summary>
        /// <value>The texture object to display the end segment with.</value>
        public TextureResource EndImage
        {
            get;
        } = new TextureResource();

        /// <summary>
        /// Gets the texture object to display fill the middle segment with.
        /// </summary>
        /// <value>The texture object to display fill the middle segment with.</value>
        public TextureResource FillImage
        {
            get;
        } = new TextureResource();

        /// <summary>
        /// Gets the texture object to display the start segment with.
        /// </summary>
        /// <value>The texture object to display the start segment with.</value>
        public TextureResource StartImage
        {
            get;
        } = new TextureResource();

        /// <summary>
        /// Reference to the operation for selecting the current value from the current context.
        /// </summary>
        private Func<int> CurrentCallback
        {
            get;
            set;
        } = null;

        /// <summary>
        /// Reference to the operation for selecting the maximum value from the current context.
        /// </summary>
        private Func<int> MaximumCallback
        {
            get;
            set;
        } = null;

        /// <summary>
        /// Reference to the operation for selecting the minimum value from the current context.
        /// </summary>
        private Func<int> MinimumCallback
        {
            get;
            set;
        } = null;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.Anchor"/>
        /// </summary>
        public Alignment Anchor
        {
            get => anchor;
            set => this.UpdateProperty(ref anchor, value, nameof(Anchor));
        }

        /// <summary>
        /// Gets or sets the color mask to apply to the segments.
        /// </summary>
        private Color colorMask;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.ColorMask"/>
        /// </summary>
        public Color ColorMask
        {
            get => colorMask;
            set => this.UpdateProperty(ref colorMask, value, nameof(ColorMask));
        }

        /// <summary>
        /// Gets or sets the sprite to render for the ending segment.
        /// </summary>
        private CharacterModel endSprite;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.EndSprite"/>
        /// </summary>
        public CharacterModel EndSprite
        {
            get => endSprite;
            set
            {
                if (this.UpdateProperty(ref endSprite, value, nameof(EndSprite)))
                {
                    // The texture source follows the sprite name, and a null sprite clears both
                    // the source and its animation pattern.
                    EndImage.Source = EndSprite?.Name; //Here is where we update the primary property responsible for ID'ing a SpriteImage object!

                    EndPattern = EndSprite?.GenerateSpritePattern();
                }
            }
        }

        /// <summary>
        /// Gets or sets the sprite to render for the fill segment.
        /// </summary>
        private CharacterModel fillSprite;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.FillSprite"/>
        /// </summary>
        public CharacterModel FillSprite
        {
            get => fillSprite;
            set
            {
                if (this.UpdateProperty(ref fillSprite, value, nameof(FillSprite)))
                {
                    FillImage.Source = FillSprite?.Name; //Here is where we update the primary property responsible for ID'ing a SpriteImage object!

                    FillPattern = FillSprite?.GenerateSpritePattern();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fill strategy.
        /// </summary>
        private FillStrategy fillStrategy;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.FillStrategy"/>
        /// </summary>
        public FillStrategy FillStrategy
        {
            get => fillStrategy;
            set => this.UpdateProperty(ref fillStrategy, value, nameof(FillStrategy));
        }

        /// <summary>
        /// Stores the value for the property <see cref="MaintainLimits"/>.
        /// </summary>
        private bool maintainLimits;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.MaintainLimits"/>
        /// </summary>
        public bool MaintainLimits
        {
            get => maintainLimits;
            set => this.UpdateProperty(ref maintainLimits, value, nameof(MaintainLimits));
        }

        /// <summary>
        /// Stores the value for the property <see cref="MaximumValue"/>.
        /// </summary>
        private string maximumValue;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.MaximumValue"/>
        /// </summary>
        public string MaximumValue
        {
            get => maximumValue;
            set
            {
                if (this.UpdateProperty(ref maximumValue, value, nameof(MaximumValue)))
                    OnContextChanged();
            }
        }

        /// <summary>
        /// Stores the value for the property <see cref="MinimumValue"/>.
        /// </summary>
        private string minimumValue;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.MinimumValue"/>
        /// </summary>
        public string MinimumValue
        {
            get => minimumValue;
            set
            {
                if (this.UpdateProperty(ref minimumValue, value, nameof(MinimumValue)))
                    OnContextChanged();
            }
        }

        /// <summary>
        /// Stores the value for the property <see cref="IGaugeControl.Orientation"/>.
        /// </summary>
        private Orientation orientation;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.Orientation"/>
        /// </summary>
        public Orientation Orientation
        {
            get => orientation;
            set => this.UpdateProperty(ref orientation, value, nameof(Orientation));
        }

        /// <summary>
        /// Gets or sets the sprite to render for the starting segment.
        /// </summary>
        private CharacterModel startSprite;

        /// <summary>
        /// <inheritdoc cref="IGaugeControl.StartSprite"/>
        /// </summary>
        public CharacterModel StartSprite
        {
            get => startSprite;
            set
            {
                if (this.UpdateProperty(ref startSprite, value, nameof(StartSprite)))
                {
                    StartImage.Source = StartSprite?.Name; //Here is where we update the primary property responsible for ID'ing a SpriteImage object!

                    StartPattern = StartSprite?.GenerateSpritePattern();
                }
            }
        }

        /// <summary>
        /// Gets or sets the sprite pattern to animate the ending segment. This value is not serialized.
        /// </summary>
        private SpritePattern EndPattern
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sprite pattern to animate the fill segment. This value is not serialized.
        /// </summary>
        private SpritePattern FillPattern
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sprite pattern to animate the starting segment. This value is not serialized.
        /// </summary>
        private SpritePattern StartPattern
        {
            get;
            set;
        }

        /// <summary>
        /// <inheritdoc cref="IDisposable.Dispose"/>
        /// </summary>
        public override void Dispose()
        {
            //Dispose base
            base.Dispose();


            // Textures are created once per control, so disposing them ties their lifetime to the
            // gauge.
            EndImage?.Dispose();
            FillImage?.Dispose();
            StartImage?.Dispose();
        }

        /// <summary>
        /// <inheritdoc cref="ICoreInterface.Render"/>
        /// </summary>
        public override void Render(IControlEffect effect = null)
        {
            if (!IsVisible) return;

            //Abort rendering when not in designer mode and the callback's aren't set ...
            if (!IsInDesignMode && (CurrentCallback == null || MaximumCallback == null || MinimumCallback == null))
                return;

            if (Orientation == Orientation.Horizontal)
            {
                RenderHorizontalGauge();
            }
            else if (Orientation == Orientation.Vertical)
            {
                RenderVerticalGauge();
            }
        }

        /// <summary>
        /// <inheritdoc cref="ICoreInterface.Update(TimeSpan, TimeSpan)"/>
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // Patterns animate even while hidden, keeping frames in step for when the gauge
            // becomes visible.
            EndPattern?.Update(interval);
            FillPattern?.Update(interval);
            StartPattern?.Update(interval);
        }

        /// <summary>
        /// <inheritdoc cref="ContextualControl.OnContextChanged"/>
        /// </summary>
        protected override void OnContextChanged()
        {
            //Use TemplatedValues (int only)
            if (!string.IsNullOrWhiteSpace(TemplatedValue))
            {
                // Plain integers become constant callbacks; anything else is resolved against
                // Context and Container as an expression.
                if (int.TryParse(TemplatedValue, out int result))
                {
                    // A blank value leaves the callback null, which stops rendering outside design
                    // mode.
                    CurrentCallback = () => result;
                }
                else
                {
                    //Parse the templated values into operations
                    CurrentCallback = ControlExtensions.GetIntegerCallback(Context, TemplatedValue.Trim(), Container);
                }
            }
            else
            {
                CurrentCallback = null;
            }

            //Use TemplatedValues (int only)
            if (!string.IsNullOrWhiteSpace(MaximumValue))
            {
                if (int.TryParse(MaximumValue, out int result))
                {
                    MaximumCallback = () => result;
                }
                else
                {
                    //Parse the templated values into operations
                    MaximumCallback = ControlExtensions.GetIntegerCallback(Context, MaximumValue.Trim(), Container);
                }
            }
            else
            {
                MaximumCallback = null;
            }

            //Use TemplatedValues (int only)
            if (!string.IsNullOrWhiteSpace(MinimumValue))
            {
                if (int.TryParse(MinimumValue, out int result))
                {
                    MinimumCallback = () => result;
                }
                else
                {
                    //Parse the templated values into operations
                    MinimumCallback = ControlExtensions.GetIntegerCallback(Context, MinimumValue.Trim(), Container);
                }
            }
            else
            {
                MinimumCallback = null;
            }
        }

        /// <summary>
        /// Renders the fill segment of the gauge. 
        /// </summary>
        /// <param name="x">The window-space X-coordinate of the fill segment.</param>
        /// <param name="y">The window-space Y-coordinate of the fill segment.</param>
        /// <param name="percentage">The percentage to render the fill segment;&#160;a value of 0 is empty; a value of 1 is full.</param>
        /// <param name="length">The calculated length of the fill segment.</param>
        private void RenderHorizontalFillGauge(int x, int y, float percentage, int length, IControlEffect effect = null)
        {
            //Rendering the fill segment should be based on the strategry of the segment...

            //Only render texture related information when provided...
            if (FillImage.Value != null)
            {
                switch (FillStrategy)
                {
                    case FillStrategy.Stretch:
                        // Stretch draws the whole current frame into the filled length, scaling
                        // it.
                        GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x, y, length, Height - (Margin.Top + Margin.Bottom)), ColorMask, FillSprite.HueShift);
                        break;
                    case FillStrategy.Percentage:
                        // Percentage crops the source frame to the same fraction as the fill, for
                        // example half of a 32 pixel frame at 0.5.
                        GameAgent.Graphics.Draw(FillImage, new Rectangle2D(FillPattern.CurrentFrame.X, FillPattern.CurrentFrame.Y, (int)(FillPattern.CurrentFrame.Width * percentage), FillPattern.CurrentFrame.Height), new Rectangle2D(x, y, length, Height - (Margin.Top + Margin.Bottom)), ColorMask, FillSprite.HueShift);
                        break;
                    case FillStrategy.Repeat:
                        //Loop and repeat from left to right...
                        for (int i = 0; i + FillPattern.CurrentFrame.Width <= length; i += FillPattern.CurrentFrame.Width)
                        {
                            GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x + i, y, FillPattern.CurrentFrame.Width, Height - (Margin.Top + Margin.Bottom)), ColorMask, FillSprite.HueShift);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Renders the gauge with a horizontal orientation. 
        /// </summary>
        private void RenderHorizontalGauge(IControlEffect effect = null)
        {
            //Grab the fill length...
            var length = Width - ((StartSprite?.SpriteFrameWidth ?? 0) + (EndSprite?.SpriteFrameWidth ?? 0) + Margin.Left + Margin.Right);

            //Collect values ...
            var minimum = IsInDesignMode && MinimumCallback == null ? 0 : MinimumCallback();
            var maximum = IsInDesignMode && MaximumCallback == null ? 100 : MaximumCallback();
            var current = IsInDesignMode && CurrentCallback == null ? maximum : CurrentCallback();

            //Determine the range of accepted values...
            var delta = maximum - minimum;
            // Equal limits would divide by zero, so the range becomes 1.
            if (delta == 0)
            {
                delta = 1;
            }

            //Figure out the percentage so we can detirmine fill length...
            float length2width = MathF.Max(0, (current - minimum) / (float)delta);

            //Apply maintain-limits behavior
            if (MaintainLimits)
            {
                // Without MaintainLimits the fill can run past the length or beyond 1.
                length2width = MathF.Max(0, MathF.Min(1, length2width));
            }

            //The  fill segment starts after the start segment...
            int x = X + Margin.Left;

            //Adjust the origin according to the anchor ...
            if (Anchor == Alignment.Middle)
            {
                // Middle anchoring shifts right by half the empty part; at 0.5 fill of length 100
                // the origin moves 25 pixels.
                x -= (int)((length2width - 1) / 2f * length);
            }
            else if (Anchor == Alignment.End)
            {
                // End anchoring shifts by the whole empty part so the gauge ends at the far edge.
                x -= (int)((length2width - 1) * length);
            }

            //Y is universal across the segments
            int y = Y + Margin.Top;

            //Generate and move  the start segment to start at X
            if (StartImage.Value != null)
            {
                // Height is at least 1 even when margins exceed the control height.
                RenderStartGauge(x, y, StartPattern.CurrentFrame.Width, Math.Max(1, Height - (Margin.Top + Margin.Bottom)));
                x += StartPattern.CurrentFrame.Width;
            }

            //Finally, generate the fill segment
            RenderHorizontalFillGauge(x, y, length2width, (int)(length2width * length));
            // The end segment follows the fill directly, so it moves with the current value.
            x += (int)(length2width * length);

            //Generate the end segment last
            if (EndImage.Value != null)
            {
                RenderEndGauge(x, y, EndPattern.CurrentFrame.Width, Math.Max(1, Height - (Margin.Top + Margin.Bottom)));
            }
        }

        /// <summary>
        /// Renders the ending segment of the gauge. 
        /// </summary>
        /// <param name="x">The window-space X-coordinate of the ending segment.</param>
        /// <param name="y">The window-space Y-coordinate of the ending segment.</param>
        /// <param name="width">The window-space width of the ending segment.</param>
        /// <param name="height">The window-space height of the ending segment.</param>
        private void RenderEndGauge(int x, int y, int width, int height, IControlEffect effect = null) => GameAgent.Graphics.Draw(EndImage, EndPattern.CurrentFrame, new Rectangle2D(x, y, width, height), ColorMask, EndSprite.HueShift);

        /// <summary>
        /// Renders the starting segment of the gauge. 
        /// </summary>
        /// <param name="x">The window-space X-coordinate of the starting segment.</param>
        /// <param name="y">The window-space Y-coordinate of the starting segment.</param>
        /// <param name="width">The window-space width of the starting segment.</param>
        /// <param name="height">The window-space height of the starting segment.</param>
        private void RenderStartGauge(int x, int y, int width, int height, IControlEffect effect = null) => GameAgent.Graphics.Draw(StartImage, StartPattern.CurrentFrame, new Rectangle2D(x, y, width, height), ColorMask, StartSprite.HueShift);

        /// <summary>
        /// Renders the fill segment of the gauge. 
        /// </summary>
        /// <param name="x">The window-space X-coordinate of the fill segment.</param>
        /// <param name="y">The window-space Y-coordinate of the fill segment.</param>
        /// <param name="percentage">The percentage to render the fill segment; a value of 0 is empty; a value of 1 is full.</param>
        /// <param name="length">The calculated length of the fill segment.</param>
        private void RenderVerticalFillGauge(int x, int y, float percentage, int length, IControlEffect effect = null)
        {
            //Only render texture related information when provided...
            if (FillImage.Value != null)
            {
                switch (FillStrategy)
                {
                    case FillStrategy.Stretch:
                        // Vertical fill spans the inner width and the computed length downward.
                        GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x, y, Width - (Margin.Left + Margin.Right), length), ColorMask, FillSprite.HueShift);
                        break;
                    case FillStrategy.Percentage:
                        GameAgent.Graphics.Draw(FillImage, new Rectangle2D(FillPattern.CurrentFrame.X, FillPattern.CurrentFrame.Y, FillPattern.CurrentFrame.Width, (int)(FillPattern.CurrentFrame.Height * percentage)), new Rectangle2D(x, y, Width - (Margin.Left + Margin.Right), length), ColorMask, FillSprite.HueShift);
                        break;
                    case FillStrategy.Repeat:
                        //Loop and repeat from top to bottom...
                        for (int i = 0; i + FillPattern.CurrentFrame.Height <= length; i += FillPattern.CurrentFrame.Height)
                        {
                            GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x, y + i, Width - (Margin.Left + Margin.Right), FillPattern.CurrentFrame.Height), ColorMask, FillSprite.HueShift);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Renders the gauge with a vertical orientation. 
        /// </summary>
        private void RenderVerticalGauge(IControlEffect effect = null)
        {
            //Grab the fill length...
            var length = Height - ((StartSprite?.SpriteFrameHeight ?? 0) + (EndSprite?.SpriteFrameHeight ?? 0) + Margin.Top + Margin.Bottom);

            //Collect values ...
            var minimum = IsInDesignMode && MinimumCallback == null ? 0 : MinimumCallback();
            var maximum = IsInDesignMode && MaximumCallback == null ? 100 : MaximumCallback();
            var current = IsInDesignMode && CurrentCallback == null ? maximum : CurrentCallback();

            //Determine the range of accepted values...
            var delta = maximum - minimum;
            // Same zero-range guard as the horizontal gauge.
            if(delta == 0)
            {
                delta = 1;
            }

            //Figure out the percentage so we can detirmine fill length...
            float length2height = MathF.Max(0, (current - minimum) / (float)delta);

            //Apply maintain-limits behavior
            if (MaintainLimits)
            {
                length2height = MathF.Max(0, MathF.Min(1, length2height));
            }

            //The  fill segment starts after the start segment...
            int x = X + Margin.Left;
            int y = Y + Margin.Top;

            //Adjust the origin according to the anchor ...
            if (Anchor == Alignment.Middle)
            {
                // Middle and End anchoring shift the origin vertically, mirroring the horizontal
                // case.
                y -= (int)((length2height - 1) / 2f * length);
            }
            else if (Anchor == Alignment.End)
            {
                y -= (int)((length2height - 1) * length);
            }

            //Generate and move  the start segment to start at X
            if (StartImage.Value != null)
            {
                // Width is at least 1 even when margins exceed the control width.
                RenderStartGauge(x, y, Math.Max(1, Width - (Margin.Left + Margin.Right)), StartPattern.CurrentFrame.Height);
                y += StartPattern.CurrentFrame.Height;
            }

            //Finally, generate the fill segment
            RenderVerticalFillGauge(x, y, length2height, (int)(length2height * length));
            y += (int)(length2height * length);

            //Generate the end segment last
            if (EndImage.Value != null)
            {
                RenderEndGauge(x, y, Math.Max(1, Width - (Margin.Left + Margin.Right)), EndPattern.CurrentFrame.Height);
            }
        }
    }
}

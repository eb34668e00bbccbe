/*
 * Draws one frame of a sprite pattern into an area that is recalculated whenever a layout-relevant
 * property changes. The constructor turns image loading and margin edits into property-change
 * notifications, so alignment, image, pattern, margin, stretch, position and size changes all
 * reach OnPropertyChanged, which calls RecalculatePositionAndSize. When the context changes,
 * TemplatedValue is parsed into an image source and a pattern. Render draws the current frame into
 * the computed area, or a placeholder fill in design mode, and Update advances the pattern's
 * animation.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Represents a static image that is rendered from a sprite.
    /// </summary>
    public class SpriteControl : ContextualControl, ISpriteControl
    {
        /// <summary>
        /// Texture whose Source comes from the parsed character model; its ValueLoaded event
        /// triggers a layout pass.
        /// </summary>
        public TextureResource Image { get; } = new TextureResource();

        /// <summary>
        /// Area from the last completed layout pass, starting as Rectangle2D.Zero.
        /// </summary>
        public override Rectangle2D ActualArea => actualArea;

        protected int ActualX { get; private set; }

        protected int ActualY { get; private set; }

        protected int ActualWidth { get; private set; }

        protected int ActualHeight { get; private set; }

        /// <summary>
        /// When false, Update leaves the pattern's animation where it is.
        /// </summary>
        public bool UpdatePatternAutomatically { get; set; } = true;

        private Rectangle2D actualArea = Rectangle2D.Zero;

        private BELTEZA.Game.Shared.Models.Natives.Color colorMask = Color.White;
        /// <summary>
        /// Gets or sets a mask color that is applied to the texture during rendering.
        /// </summary>
        public Color ColorMask
        {
            get => colorMask;
            set => UpdateProperty(ref colorMask, value);
        }

        /// <summary>
        /// Per-instance placeholder colour, taken from Control.NextDesignerColor when the control
        /// is constructed.
        /// </summary>
        Color DesignColor { get; } = Control.NextDesignerColor();

        private BELTEZA.Game.Shared.Models.Natives.Alignment horizontalAnchor = Alignment.Start;
        /// <summary>
        /// Gets or sets the horizontal alignment of this instance.
        /// </summary>
        public Alignment HorizontalAlignment
        {
            get => horizontalAnchor;
            set => UpdateProperty(ref horizontalAnchor, value);
        }

        private float hueShift = 0.0f;
        /// <summary>
        /// Gets or sets the degree in which to shift the hue of this instance.
        /// </summary>
        public float HueShift
        {
            get => hueShift;
            set => UpdateProperty(ref hueShift, value);
        }

        private SpritePattern pattern = new SpritePattern();
        /// <summary>
        /// Gets or sets the sprite pattern.
        /// </summary>
        public SpritePattern Pattern
        {
            get => pattern;
            set => UpdateProperty(ref pattern, value);
        }

        private bool stretchToDimensions;
        /// <summary>
        /// Determines whether the control should fill it's size and margin.
        /// </summary>
        public bool StretchToDimensions
        {
            get => stretchToDimensions;
            set => UpdateProperty(ref stretchToDimensions, value);
        }

        private Alignment verticalAnchor = Alignment.Start;
        /// <summary>
        /// Gets or sets the vertical alignment of this instance.
        /// </summary>
        public Alignment VerticalAlignment
        {
            get => verticalAnchor;
            set => UpdateProperty(ref verticalAnchor, value);
        }

        /// <summary>
        /// Constructs an instance of <see cref="SpriteControl"/>.
        /// </summary>
        public SpriteControl() : base()
        {
            // These subscriptions drive layout recalculation; Dispose removes the same three
            // handlers.
            PropertyChanged += OnPropertyChanged;
            Image.ValueLoaded += OnImageValueLoaded;
            Margin.ValueChanged += OnMarginValueChanged;
        }

        /// <summary>
        /// Disposes the data under the control.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Detaching the handlers stops Image and Margin from holding delegates that point back
            // to this control.
            PropertyChanged -= OnPropertyChanged;
            Image.ValueLoaded -= OnImageValueLoaded;
            Margin.ValueChanged -= OnMarginValueChanged;
            Image?.Dispose();
        }

        /// <summary>
        /// Draws the sprite to the screen.
        /// </summary>
        public override void Render(IControlEffect effect = null)
        {
            if (!IsVisible)
                return;

            if (Image.Value != null)
            {
                // With an effect, the effect's colour mask is used and alpha is scaled by both
                // opacities, so 0.5 and 0.5 give 0.25. Without one, ColorMask's alpha is scaled by
                // Opacity alone. RGB factors of 1 leave the colour itself unchanged.
                GameAgent.Graphics.Draw(Image, Pattern.CurrentFrame, new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight), effect != null ? effect.ColorMask.Multiply(1, 1, 1, effect.Opacity * Opacity) : ColorMask.Multiply(1, 1, 1, Opacity), HueShift);
            }
            else if (IsInDesignMode && !string.IsNullOrEmpty(TemplatedValue))
            {
                // Placeholder for a templated sprite in the designer, filled over the area inside
                // the margins computed by the stretch branch of RecalculatePositionAndSize.
                GameAgent.Graphics.Fill(new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight), DesignColor);
            }
        }

        /// <summary>
        /// Updates the animation within the sprite pattern.
        /// </summary>
        /// <param name="interval">The time between updates.</param>
        /// <param name="total">The total time elapsed.</param>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (UpdatePatternAutomatically)
            {
                Pattern?.Update(interval);
            }
        }

        protected override void OnContextChanged()
        {
            // Controls without a template ignore context changes. A null context clears the image
            // and pattern. A template that does not parse to a character model leaves the previous
            // image and pattern. Assigning Pattern triggers a layout pass through its change
            // notification.
            if (!string.IsNullOrEmpty(TemplatedValue))
            {
                if (Context != null)
                {
                    var (characterModel, spritePattern) = Context.ParseCharacterModel(TemplatedValue.Trim());
                    if (characterModel != null)
                    {
                        Image.Source = characterModel.Name;
                        Pattern = spritePattern;
                    }
                }
                else
                {
                    Image.Source = null;
                    Pattern = null;
                }
            }
        }

        /// <summary>
        /// Calculates the size and position of the control based on the configured margin, size, and alignment.
        /// </summary>
        protected virtual void RecalculatePositionAndSize()
        {
            // Stretch mode, and designer previews of templated sprites, fill the area inside the
            // margins.
            if (StretchToDimensions || (IsInDesignMode && !string.IsNullOrEmpty(TemplatedValue)))
            {
                ActualX = X + Margin.Left;
                ActualY = Y + Margin.Top;
                ActualWidth = Width - (Margin.Left + Margin.Right);
                ActualHeight = Height - (Margin.Top + Margin.Bottom);
            }
            else
            {
                // Until an image has loaded and a pattern exists, the previous actual values and
                // ActualArea are kept unchanged.
                if (Image?.Value == null || Pattern == null)
                {
                    return;
                }

                // Otherwise the sprite keeps its frame size and is aligned within Width. With X 0,
                // Width 100, margins 10 and 10 and a 30-pixel frame, Start gives 10, Middle gives
                // (100 - 20 - 30) / 2 = 25 and End gives 100 - 10 - 30 = 60.
                ActualWidth = Pattern.CurrentFrame.Width;
                ActualHeight = Pattern.CurrentFrame.Height;

                if (ActualWidth < Width)
                {
                    switch (HorizontalAlignment)
                    {
                        case Alignment.Start: ActualX = X + Margin.Left; break;
                        case Alignment.Middle: ActualX = X + ((Width - (Margin.Left + Margin.Right) - ActualWidth) / 2); break;
                        case Alignment.End: ActualX = X + (Width - Margin.Right - ActualWidth); break;
                    }
                }
                else
                {
                    // A frame at least as wide as the control is placed at X, with margin and
                    // alignment ignored.
                    ActualX = X;
                }
                if (ActualHeight < Height)
                {
                    switch (VerticalAlignment)
                    {
                        case Alignment.Start: ActualY = Y + Margin.Top; break;
                        case Alignment.Middle: ActualY = Y + ((Height - (Margin.Top + Margin.Bottom) - ActualHeight) / 2); break;
                        case Alignment.End: ActualY = Y + (Height - Margin.Bottom - ActualHeight); break;
                    }
                }
                else
                {
                    // Same rule vertically: a frame at least as tall as the control is placed at
                    // Y.
                    ActualY = Y;
                }
            }
            actualArea = new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight);
        }

        private void OnImageValueLoaded(object sender, EventArgs e)
        {
            // Reports the finished load as an Image change, so the layout pass can use the newly
            // available texture.
            RaisePropertyChanged(nameof(Image));
        }

        private void OnMarginValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(Margin));
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only properties that affect position or size trigger recalculation; ColorMask,
            // HueShift and Opacity changes do not.
            if (e.PropertyName == nameof(HorizontalAlignment) ||
                e.PropertyName == nameof(VerticalAlignment) ||
                e.PropertyName == nameof(Image) ||
                e.PropertyName == nameof(Pattern) ||
                e.PropertyName == nameof(Margin) ||
                e.PropertyName == nameof(StretchToDimensions) ||
                e.PropertyName == nameof(X) ||
                e.PropertyName == nameof(Y) ||
                e.PropertyName == nameof(Width) ||
                e.PropertyName == nameof(Height))
            {
                RecalculatePositionAndSize();
            }
        }
    }
}

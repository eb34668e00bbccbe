using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    /// <summary>
    /// Base of every element of a user interface definition. An element is placed either relative
    /// to the screen (fractions of its width and height) or in pixels, and generates the live
    /// control for a screen of a given resolution.
    /// </summary>
    public abstract class UserInterfaceElement : Observable
    {
        #region Fields

        private Guid id = Guid.NewGuid();
        private bool isLinkedToSelectionContext;
        private bool isLinkedToUserInterfaceContext;
        private bool isRelativelyPositioned = true;
        private bool isVisible = true;
        private Margin margin;
        private int pixelHeight;
        private int pixelWidth;
        private int pixelX;
        private int pixelY;
        /// <summary>
        /// A new element covers the whole screen until it is placed.
        /// </summary>
        private float relativeHeight = 1.0f;
        private float relativeWidth = 1.0f;
        private float relativeX;
        private float relativeY;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigning through the property hooks the margin's change notification.
        /// </summary>
        protected UserInterfaceElement()
        {
            Margin = new Margin();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the display name of the element kind.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public abstract string ElementName { get; }

        /// <summary>
        /// Gets or sets the unique ID, which the generated control carries as its UniqueID.
        /// </summary>
        public Guid ID
        {
            get => id;
            set => UpdateProperty(ref id, value);
        }

        /// <summary>
        /// Gets whether the element is placed in pixels.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public bool IsAbsolutePositioned => !IsRelativelyPositioned;

        /// <summary>
        /// Gets or sets whether the generated control binds to the selected item's context.
        /// </summary>
        public bool IsLinkedToSelectionContext
        {
            get => isLinkedToSelectionContext;
            set => UpdateProperty(ref isLinkedToSelectionContext, value);
        }

        /// <summary>
        /// Gets or sets whether the generated control binds to the user interface's context.
        /// </summary>
        public bool IsLinkedToUserInterfaceContext
        {
            get => isLinkedToUserInterfaceContext;
            set => UpdateProperty(ref isLinkedToUserInterfaceContext, value);
        }

        /// <summary>
        /// Gets or sets whether the element is placed by the Relative values (fractions of the
        /// screen) rather than the Pixel values. Both names are raised because
        /// IsAbsolutePositioned is derived from this flag.
        /// </summary>
        public bool IsRelativelyPositioned
        {
            get => isRelativelyPositioned;
            set => UpdateProperty(ref isRelativelyPositioned, value, nameof(IsRelativelyPositioned), nameof(IsAbsolutePositioned));
        }

        /// <summary>
        /// Gets or sets whether the generated control starts visible.
        /// </summary>
        public bool IsVisible
        {
            get => isVisible;
            set => UpdateProperty(ref isVisible, value);
        }

        /// <summary>
        /// Gets or sets the element's margin. When the instance is swapped, the change handler
        /// moves from the old margin to the new one, and edits inside the margin are reported as a
        /// change of Margin.
        /// </summary>
        public Margin Margin
        {
            get => margin;
            set
            {
                var oldValue = Margin;

                if (UpdateProperty(ref margin, value))
                {
                    if (oldValue != null)
                    {
                        oldValue.ValueChanged -= OnMarginValueChanged;
                    }

                    if (Margin != null)
                    {
                        Margin.ValueChanged += OnMarginValueChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the height in pixels.
        /// </summary>
        public int PixelHeight
        {
            get => pixelHeight;
            set => UpdateProperty(ref pixelHeight, value);
        }

        /// <summary>
        /// Gets or sets the width in pixels.
        /// </summary>
        public int PixelWidth
        {
            get => pixelWidth;
            set => UpdateProperty(ref pixelWidth, value);
        }

        /// <summary>
        /// Gets or sets the X-coordinate in pixels.
        /// </summary>
        public int PixelX
        {
            get => pixelX;
            set => UpdateProperty(ref pixelX, value);
        }

        /// <summary>
        /// Gets or sets the Y-coordinate in pixels.
        /// </summary>
        public int PixelY
        {
            get => pixelY;
            set => UpdateProperty(ref pixelY, value);
        }

        /// <summary>
        /// Gets or sets the height as a fraction of the screen height.
        /// </summary>
        public float RelativeHeight
        {
            get => relativeHeight;
            set => UpdateProperty(ref relativeHeight, value);
        }

        /// <summary>
        /// Gets or sets the width as a fraction of the screen width.
        /// </summary>
        public float RelativeWidth
        {
            get => relativeWidth;
            set => UpdateProperty(ref relativeWidth, value);
        }

        /// <summary>
        /// Gets or sets the X-coordinate as a fraction of the screen width.
        /// </summary>
        public float RelativeX
        {
            get => relativeX;
            set => UpdateProperty(ref relativeX, value);
        }

        /// <summary>
        /// Gets or sets the Y-coordinate as a fraction of the screen height.
        /// </summary>
        public float RelativeY
        {
            get => relativeY;
            set => UpdateProperty(ref relativeY, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns an independent copy of the element.
        /// </summary>
        public abstract UserInterfaceElement Duplicate();

        /// <summary>
        /// Builds the live control for a screen of the given resolution. The context is the data
        /// that templated values resolve against, such as a list item's data; may be null.
        /// </summary>
        public abstract IControl Generate(Rectangle2D resolution, object context = null);

        /// <summary>
        /// Returns the element's rectangle on a screen of the given resolution, offset by the
        /// resolution's origin. Relative values are scaled by the screen size and truncated; for
        /// example, RelativeX 0.25 on a screen 800 wide gives X 200. Pixel values are used as they
        /// are.
        /// </summary>
        public Rectangle2D GetScreenRectangle(Rectangle2D resolution)
        {
            if (IsRelativelyPositioned)
            {
                return new Rectangle2D(
                    resolution.X + (int)(RelativeX * resolution.Width),
                    resolution.Y + (int)(RelativeY * resolution.Height),
                    (int)(RelativeWidth * resolution.Width),
                    (int)(RelativeHeight * resolution.Height));
            }

            return new Rectangle2D(resolution.X + PixelX, resolution.Y + PixelY, PixelWidth, PixelHeight);
        }

        /// <summary>
        /// Returns the area inset by the margin on each side; for example, area (10, 10, 100, 50)
        /// with a margin of 5 gives (15, 15, 90, 40).
        /// </summary>
        public Rectangle2D GetScreenRectangle(Rectangle2D area, Margin margin)
        {
            return new Rectangle2D(
                area.X + margin.Left,
                area.Y + margin.Top,
                area.Width - margin.Left - margin.Right,
                area.Height - margin.Top - margin.Bottom);
        }

        private void OnMarginValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(Margin));
        }

        #endregion
    }
}

namespace BELTEZA.Game.Shared.Models.Controls
{
    using BELTEZA.Game.Shared.Agents.Parsers;
    using System;
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.UserInterfaces;
    using BELTEZA.Game.Shared.Models.Scripts;

    /// <summary>
    /// Provides an instance of <see cref="IControl"/> that provides basic behavior for rendering, updating with the provider input (see <see cref="ICoreInterface.UpdateInteractions(TimeSpan, TimeSpan)"/>, <see cref="Observable"/> and location in a <see cref="IUserInterface"/> (see <see cref="X"/>, <see cref="Y"/> and <see cref="Z"/>).
    /// </summary>
    public abstract class Control : Observable, IControl
    {
        #region Properties
        /// <summary>
        /// Gets a collection of RGB colors that are "consistent between different frameworks" according to a quick Google search... =P
        /// </summary>
        public static Color[] DesignerPalette
        {
            get;
        } = new Color[]
        {
            new Color(0xF4, 0x43, 0x36),
            new Color(0xE9, 0x1E, 0x63),
            new Color(0x9C, 0x27, 0xB0),
            new Color(0x67, 0x3A, 0xB8),
            new Color(0x3F, 0x51, 0xB5),
            new Color(0x21, 0x96, 0xF3),
            new Color(0x00, 0xBC, 0xD4),
            new Color(0x00, 0x96, 0x88),
            new Color(0x4C, 0xAF, 0x50),
            new Color(0xCD, 0xDC, 0x39),
            new Color(0xFF, 0xEB, 0x3B),
            new Color(0xFF, 0xC1, 0x07),
            new Color(0xFF, 0x57, 0x22),
        };

        /// <summary>
        /// Index for <see cref="DesignerPalette"/>
        /// </summary>
        private static int DesignerPaletteIndex
        {
            get;
            set;
        } = -1;

        #region Render
        /// <summary>
        /// <inheritdoc cref="IControl.ActualArea"/>
        /// </summary>
        public virtual Rectangle2D ActualArea => new Rectangle2D(x, y, width, height);
        #endregion

        #region Update
        /// <summary>
        /// <inheritdoc cref="IControl.Container"/>
        /// </summary>
        private IUserInterface container;

        /// <summary>
        /// <inheritdoc cref="IControl.Container"/>
        /// </summary>
        public IUserInterface Container
        {
            get => container;
            // Raises property change notifications only when the value differs.
            set => this.UpdateProperty(ref container, value, nameof(Container));
        }
        #endregion
        #region Miscellaneous
        /// <summary>
        /// Value of <see cref="Height"/>.
        /// </summary>
        private int height;

        /// <summary>
        /// Value of <see cref="Identifier"/>.
        /// </summary>
        private string identifier;

        /// <summary>
        /// Value of <see cref="Width"/>.
        /// </summary>
        private int width;

        /// <summary>
        /// Value of <see cref="X"/>.
        /// </summary>
        private int x;

        /// <summary>
        /// Value of <see cref="Y"/>.
        /// </summary>
        private int y;

        /// <summary>
        /// <inheritdoc cref="IControl.Identifier"/>
        /// </summary>
        public string Identifier
        {
            get => identifier;
            set => this.UpdateProperty(ref identifier, value, nameof(Identifier));
        }

        /// <summary>
        /// <inheritdoc cref="IControl.Height"/>
        /// </summary>
        public int Height
        {
            get => height;
            set => this.UpdateProperty(ref height, value, nameof(Height));
        }

        //Automaticly grab the framework's singleton here, to allow its use on the Control ...
        private static ITextParser textParser;

        /// <summary>
        /// <inheritdoc cref="IControl.IsVisible"/>
        /// </summary>
        public bool IsVisible
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Default for <see cref="IsInDesignMode"/>.
        /// </summary>
        private bool isInDesignMode = false;

        /// <summary>
        /// <inheritdoc cref="IControl.IsInDesignMode"/>
        /// </summary>
        public bool IsInDesignMode
        {
            get => isInDesignMode;
            set => this.UpdateProperty(ref isInDesignMode, value, nameof(IsInDesignMode));
        }

        /// <summary>
        /// Stores the value for the property <see cref="Margin"/>.
        /// </summary>
        private Margin margin = new Margin(0);

        /// <summary>
        /// Subscribes to the default <see cref="Margin"/> so its changes reach this control.
        /// </summary>
        protected Control()
        {
            margin.ValueChanged += OnMarginValueChanged;
        }

        /// <summary>
        /// <inheritdoc cref="IControl.Margin"/>
        /// </summary>
        public Margin Margin
        {
            get => margin;
            set
            {
                // Subscriptions move from the old margin to the new one so only the current
                // margin's changes reach this control.
                if (margin == value)
                    return;

                //OnMarginValueChanged will be called directly after these statements,
                //Therefore we can just set the value, unsubscribe, subscribe, then call OnMarginValueChanged without messing around with props...

                //Remove anysubscription to value changed
                if (margin != null)
                    margin.ValueChanged -= OnMarginValueChanged;

                //Update value
                margin = value;

                //Subscribe
                if (margin != null)
                    margin.ValueChanged += OnMarginValueChanged;

                //Call callback
                OnMarginValueChanged();
            }
        }

        /// <summary>
        /// <inheritdoc cref="IControl.Opacity"/>
        /// </summary>
        public float Opacity
        {
            get;
            set;
        } = 1;

        /// <summary>
        /// <inheritdoc cref="IControl.TextParser"/>
        /// </summary>
        public ITextParser TextParser
        {
            get
            {
                if (textParser == null)
                {
                    // The parser is resolved once on first use and cached in a static field shared
                    // by all controls.
                    textParser = GameAgent.Composer.GetSingleton<ITextParser>();
                }
                return textParser;
            }
        }

        /// <summary>
        /// Stores the value for the property <see cref="UniqueID"/>.
        /// </summary>
        private Guid uniqueID = Guid.NewGuid();

        /// <summary>
        /// <inheritdoc cref="IUniqueID.UniqueID"/>
        /// </summary>
        public Guid UniqueID
        {
            get => uniqueID;
            set => this.UpdateProperty(ref uniqueID, value, nameof(UniqueID));
        }

        /// <summary>
        /// <inheritdoc cref="IControl.Width"/>
        /// </summary>
        public int Width
        {
            get => width;
            set => this.UpdateProperty(ref width, value, nameof(Width));
        }

        /// <summary>
        /// <inheritdoc cref="IControl.X"/>
        /// </summary>
        public int X
        {
            get => x;
            set => this.UpdateProperty(ref x, value, nameof(X));
        }

        /// <summary>
        /// <inheritdoc cref="IControl.Y"/>
        /// </summary>
        public int Y
        {
            get => y;
            set => this.UpdateProperty(ref y, value, nameof(Y));
        }
        #endregion
        #region ICoreInterface
        /// <summary>
        /// <inheritdoc cref="ICoreInterface.IsSealed"/>
        /// </summary>
        public bool IsSealed => false;
        #endregion
        #endregion

        #region Methods
        #region Render
        /// <summary>
        /// <see cref="ICoreInterface.Render"/>
        /// </summary>
        public abstract void Render(IControlEffect effect = null);
        #endregion

        /// <summary>
        /// <inheritdoc cref="IDisposable.Dispose"/>
        /// </summary>
        public virtual void Dispose()
        {
           
        }

        /// <summary>
        /// <inheritdoc cref="IControl.FindControl(Guid)"/>
        /// </summary>
        public virtual IControl FindControl(Guid uniqueID)
        {
            // Only matches itself; container controls override this to search their children.
            return UniqueID == uniqueID ? this : default;
        }

        /// <summary>
        /// Returns the next sequential color in the designer palette. <see cref="DesignerPalette"/>
        /// </summary>
        /// <returns>The next sequential color in <see cref="DesignerPalette"/>.</returns>
        public static Color NextDesignerColor()
        {
            // The index starts at -1 so the first call returns the first palette color, then
            // wraps; with 13 colors the 14th call returns the first again.
            DesignerPaletteIndex = (DesignerPaletteIndex + 1) % DesignerPalette.Length;
            return DesignerPalette[DesignerPaletteIndex];
        }
        
        /// <summary>
        /// Restores <see cref="DesignerPaletteIndex"/> to its initial value.
        /// </summary>
        public static void ResetDesignerPalette()
        {
            // Shared by every control, so resetting affects all later callers.
            DesignerPaletteIndex = -1;
        }

        /// <summary>
        /// <inheritdoc cref="IControl.Refresh"/>
        /// </summary>
        public virtual void Refresh()
        {

        }

        /// <summary>
        /// <inheritdoc cref="ICoreInterface.Update(TimeSpan, TimeSpan)"/>
        /// </summary>
        public virtual void Update(TimeSpan interval, TimeSpan total)
        {

        }

        /// <summary>
        /// <inheritdoc cref="ICoreInterface.UpdateInteractions(TimeSpan, TimeSpan)"/>
        /// </summary>
        public virtual void UpdateInteractions(TimeSpan interval, TimeSpan total)
        {

        }
        
        /// <summary>
        /// Callback for when <see cref="Margin"/> value has changed.
        /// </summary>
        protected virtual void OnMarginValueChanged()
        {

        }

        /// <summary>
        /// Callback for when <see cref="Margin"/> value has changed.
        /// </summary>
        /// <param name="sender">The <see cref="Margin"/> thats value changed.</param>
        /// <param name="e">The event arguments. Is empty.</param>
        private void OnMarginValueChanged(object sender, EventArgs e) => OnMarginValueChanged();
        #endregion
    }
}

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Resources;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Represents a font used for rendering text, with customizable color, shadow, alignment, and styling options.
    /// </summary>
    public class Font : Observable
    {
        /// <summary>
        /// The color of the font.
        /// </summary>
        private Color color = Color.White;

        /// <summary>
        /// The color of the drop shadow behind the font.
        /// </summary>
        private Color dropShadowColor;

        /// <summary>
        /// The offset of the drop shadow in pixels.
        /// </summary>
        private Point2D dropShadowOffset = new Point2D(1, 1);

        /// <summary>
        /// The index of the font family from the <see cref="Game.Database.FontFamilies"/>.
        /// </summary>
        private int family;

        /// <summary>
        /// The horizontal alignment of the font.
        /// </summary>
        private Alignment horizontalAlignment = Alignment.Start;

        /// <summary>
        /// Whether or not the font should be drawn with bold formatting.
        /// </summary>
        private bool isBold;

        /// <summary>
        /// Whether or not the font should be drawn with italic formatting.
        /// </summary>
        private bool isItalic;

        /// <summary>
        /// Whether or not the font should be drawn with strikethrough formatting.
        /// </summary>
        private bool isStrikethrough;

        /// <summary>
        /// Whether or not the font should be drawn with underline formatting.
        /// </summary>
        private bool isUnderlined;

        /// <summary>
        /// The size of the font in points.
        /// </summary>
        private int size = 12;

        /// <summary>
        /// Whether or not to use a drop shadow behind the font.
        /// </summary>
        private bool useDropShadow = false;

        /// <summary>
        /// The vertical alignment of the font.
        /// </summary>
        private Alignment verticalAlignment = Alignment.End;

        /// <summary>
        /// Gets or sets the color of the font.
        /// </summary>
        /// <value>The color.</value>
        public Color Color
        {
            get => color;
            set => this.UpdateProperty(ref color, value);
        }

        /// <summary>
        /// Gets or sets the drop shadow offset.
        /// </summary>
        /// <value>The drop shadow offset.</value>
        public Point2D DropShadowOffset
        {
            get => dropShadowOffset;
            set => this.UpdateProperty(ref dropShadowOffset, value);
        }

        /// <summary>
        /// Gets or sets the drop shadow color.
        /// </summary>
        /// <value>The drop shadow color.</value>
        public Color DropShadowColor
        {
            get => dropShadowColor;
            set => this.UpdateProperty(ref dropShadowColor, value);
        }

        /// <summary>
        /// Gets or sets the index of the font family from the <see cref="Game.Database.FontFamilies"/>.
        /// </summary>
        public int Family
        {
            get => family;
            set => this.UpdateProperty(ref family, value);
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>The horizontal alignment.</value>
        public Alignment HorizontalAlignment
        {
            get => horizontalAlignment;
            set => this.UpdateProperty(ref horizontalAlignment, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is bold.
        /// </summary>
        /// <value><c>true</c> if this instance is bold; otherwise, <c>false</c>.</value>
        public bool IsBold
        {
            get => isBold;
            set => this.UpdateProperty(ref isBold, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is italic.
        /// </summary>
        /// <value><c>true</c> if this instance is italic; otherwise, <c>false</c>.</value>
        public bool IsItalic
        {
            get => isItalic;
            set => this.UpdateProperty(ref isItalic, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is strikethrough.
        /// </summary>
        /// <value><c>true</c> if this instance is strikethrough; otherwise, <c>false</c>.</value>
        public bool IsStrikethrough
        {
            get => isStrikethrough;
            set => this.UpdateProperty(ref isStrikethrough, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is underlined.
        /// </summary>
        /// <value><c>true</c> if this instance is underlined; otherwise, <c>false</c>.</value>
        public bool IsUnderlined
        {
            get => isUnderlined;
            set => this.UpdateProperty(ref isUnderlined, value);
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>The size.</value>
        /// <remarks>The size is measured in points.</remarks>
        public int Size
        {
            get => size;
            set => this.UpdateProperty(ref size, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a drop shadow.
        /// </summary>
        /// <value><c>true</c> if using a drop shadow; otherwise, <c>false</c>.</value>
        public bool UseDropShadow
        {
            get => useDropShadow;
            set => this.UpdateProperty(ref useDropShadow, value);
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        /// <value>The vertical alignment.</value>
        public Alignment VerticalAlignment
        {
            get => verticalAlignment;
            set => this.UpdateProperty(ref verticalAlignment, value);
        }

        /// <summary>
        /// Gets or sets the drop shadow X offset.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int DropShadowOffsetX
        {
            // X and Y are set by building a new Point2D, so each change goes through the
            // DropShadowOffset setter and raises its notification.
            get => DropShadowOffset.X;
            set => DropShadowOffset = new Point2D(value, DropShadowOffset.Y);
        }

        /// <summary>
        /// Gets or sets the drop shadow Y offset.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int DropShadowOffsetY
        {
            get => DropShadowOffset.Y;
            set => DropShadowOffset = new Point2D(DropShadowOffset.X, value);
        }

        public Font() { }

        /// <summary>
        /// Copy constructor that duplicates every serialized setting; the JSON-ignored X and Y
        /// offset helpers follow from DropShadowOffset.
        /// </summary>
        public Font(Font font)
        {
            Color = font.Color;
            DropShadowOffset = font.DropShadowOffset;
            DropShadowColor = font.DropShadowColor;

            Family = font.Family;
            HorizontalAlignment = font.HorizontalAlignment;
            IsBold = font.IsBold;
            IsItalic = font.IsItalic;
            IsStrikethrough = font.IsStrikethrough;
            IsUnderlined = font.IsUnderlined;
            Size = font.Size;
            UseDropShadow = font.UseDropShadow;
            VerticalAlignment = font.VerticalAlignment;
        }

        /// <summary>
        /// Gets the font resource based on the <see cref="Family"/> and <see cref="IsBold" />, <see cref="IsItalic"/> and <see cref="Size"/> properties.
        /// </summary>
        public FontResource GetFontResource()
        {
            // A Family index that has no entry in the database gives null here, which triggers the
            // built-in fallback family below.
            FontFamily fontFamily = GameAgent.Database.FontFamilies.GetValueAtIndexOrDefault(Family);

            if (fontFamily == null)
            {
                // The fallback family uses these bundled font file names, with pixel-font
                // rendering off and the default alpha clamping.
                fontFamily = new FontFamily
                {
                    Bold = IResourceAgent.EmbeddedFontBold,
                    BoldItalic = IResourceAgent.EmbeddedFontBoldItalic,
                    Italic = IResourceAgent.EmbeddedFontItalic,
                    Normal = IResourceAgent.EmbeddedFontRegular
                };
            }

            // Bold together with italic takes priority over either flag alone. The family
            // templates fall back to Normal when a style file is not set.
            FontResource fontResource = fontFamily.NormalFontResourceTemplate; 

            if (IsBold && isItalic)
            {
                fontResource = fontFamily.BoldItalicFontResourceTemplate;
            }
            else if (IsBold)
            {
                fontResource = fontFamily.BoldFontResourceTemplate;
            }
            else if (isItalic)
            {
                fontResource = fontFamily.ItalicFontResourceTemplate;
            }

            // The size is written onto a template that each getter call creates fresh, so changing
            // it here does not affect any other font.
            fontResource.FontSize = Size;

            return fontResource;
        }
    }
}

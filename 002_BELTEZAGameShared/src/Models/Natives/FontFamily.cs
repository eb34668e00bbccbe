using BELTEZA.Game.Shared.Models.Resources;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Represents a font family.
    /// </summary>
    /// <seealso cref="Observable" />
    public class FontFamily : Observable
    {
        private string bold;

        private string boldItalic;

        /// <summary>
        /// By default a family renders as an ordinary font, and its PixelFontAlphaClamping is 0.35.
        /// </summary>
        private bool isPixelFont = false;

        private string italic;

        private string name;

        private string normal;

        private float pixelFontAlphaClamping = 0.35f;

        /// <summary>
        /// Gets or sets the name of the bold font resource.
        /// </summary>
        /// <value>The name of the bold font resource.</value>
        public string Bold
        {
            get => bold;
            set => this.UpdateProperty(ref bold, value);
        }

        /// <summary>
        /// Gets or sets the name of the bold italic font resource.
        /// </summary>
        /// <value>The name of the bold italic font resource.</value>
        public string BoldItalic
        {
            get => boldItalic;
            set => this.UpdateProperty(ref boldItalic, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a pixel font.
        /// </summary>
        /// <value><c>true</c> if this instance is a pixel font; otherwise, <c>false</c>.</value>
        /// <remarks>When set to <c>true</c> the font will be rendered as a pixel font.</remarks>
        public bool IsPixelFont
        {
            get => isPixelFont;
            set => this.UpdateProperty(ref isPixelFont, value);
        }

        /// <summary>
        /// Gets or sets the name of the italic font resource.
        /// </summary>
        /// <value>The name of the italic font resource.</value>
        public string Italic
        {
            get => italic;
            set => this.UpdateProperty(ref italic, value);
        }

        /// <summary>
        /// Gets or sets the name of the font family resource.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get => name;
            set => this.UpdateProperty(ref name, value);
        }

        /// <summary>
        /// Gets or sets the name of the normal font resource.
        /// </summary>
        /// <value>The name of the normal font resource.</value>
        public string Normal
        {
            get => normal;
            set => this.UpdateProperty(ref normal, value);
        }

        /// <summary>
        /// Gets or sets the pixel font alpha clamping.
        /// </summary>
        /// <value>The pixel font alpha clamping.</value>
        public float PixelFontAlphaClamping
        {
            get => pixelFontAlphaClamping;
            set => this.UpdateProperty(ref pixelFontAlphaClamping, value);
        }

        /// <summary>
        /// Each of these template getters creates a new FontResource on every read, so callers can
        /// change the returned object without affecting the family.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public FontResource BoldFontResourceTemplate
        {
            get
            {
                // An empty or null Bold name falls back to the Normal template rather than
                // failing.
                return !string.IsNullOrEmpty(Bold) ?
                    new FontResource(Bold, IsPixelFont, PixelFontAlphaClamping) : NormalFontResourceTemplate;
            }
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public FontResource BoldItalicFontResourceTemplate
        {
            get
            {
                return !string.IsNullOrEmpty(BoldItalic) ?
                    new FontResource(BoldItalic, IsPixelFont, PixelFontAlphaClamping) : NormalFontResourceTemplate;
            }
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public FontResource ItalicFontResourceTemplate
        {
            get
            {
                return !string.IsNullOrEmpty(Italic) ?
                    new FontResource(Italic, IsPixelFont, PixelFontAlphaClamping) : NormalFontResourceTemplate;
            }
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public FontResource NormalFontResourceTemplate
        {
            get
            {
                // No check is made here for an empty Normal name; Normal is the final fallback for
                // every other style.
                return new FontResource(Normal, IsPixelFont, PixelFontAlphaClamping);
            }
        }
    }
}

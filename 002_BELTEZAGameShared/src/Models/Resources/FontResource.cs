/*
 * Font resource whose loaded value depends on both Source and FontSize. Changing FontSize to a new
 * value reloads the font. LoadValue returns null until a positive size and a non-empty source are
 * both set.
 */
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class FontResource : BaseResource
    {
        private int fontSize;

        public int FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                // Setting the same size again does nothing, so no reload happens.
                if (fontSize == value) return;
                fontSize = value;
                ReloadValue();
            }
        }

        public bool IsPixelFont { get; }

        /// <summary>
        /// Defaults to 0.5 when built from a source; the parameterless constructor leaves it at 0
        /// and IsPixelFont false.
        /// </summary>
        public float PixelFontAlphaClamping { get; }

        public FontResource() { }

        public FontResource(string source, bool isPixelFont = false, float pixelFontAlphaClamping = 0.5f) 
        {
            Source = source;
            IsPixelFont = isPixelFont;
            PixelFontAlphaClamping = pixelFontAlphaClamping;
        }

        protected override object LoadValue()
        {
            // FontSize starts at 0, so a font made only from a source loads nothing until a size
            // is given.
            if (FontSize > 0 && !string.IsNullOrEmpty(Source))
            {
                return GameAgent.Resources.GetFont(Source, FontSize);
            }
            return null;
        }
    }
}

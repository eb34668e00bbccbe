/*
 * Texture loaded by Source that records its width and height each time it is loaded.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class TextureResource : BaseResource
    {
        public int Height { get; protected set; }

        public int Width { get; protected set; }

        public TextureResource() { }

        public TextureResource(string source)
        {
            Source = source;
        }

        protected override object LoadValue()
        {
            // Value is set before measuring because MeasureTexture reads it from this resource.
            Value = GameAgent.Resources.GetTexture(Source);
            Rectangle2D textureResolution = GameAgent.Graphics.MeasureTexture(this);
            Width = textureResolution.Width;
            Height = textureResolution.Height;
            return Value;
        }
    }
}

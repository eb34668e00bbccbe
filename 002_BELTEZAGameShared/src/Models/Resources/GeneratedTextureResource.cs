/*
 * Texture resource wrapping a value made in code rather than loaded from a path. Its size is
 * measured from that value whenever the value is replaced.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class GeneratedTextureResource : TextureResource
    {
        public Rectangle2D Resolution { get; private set; }

        public GeneratedTextureResource(object value)
        {
            // A fresh GUID string gives each generated texture its own Source key.
            Source = Guid.NewGuid().ToString();
            UpdateValue(value);
        }

        public void UpdateValue(object value)
        {
            Value = value;

            // Value must already be set here, because MeasureTexture is given this resource.
            Rectangle2D textureResolution = GameAgent.Graphics.MeasureTexture(this);
            Width = textureResolution.Width;
            Height = textureResolution.Height;
            Resolution = new Rectangle2D(0, 0, Width, Height);
        }

        /// <summary>
        /// Gives back the held object, so a reload returns the same value instead of fetching a new
        /// one.
        /// </summary>
        protected override object LoadValue()
        {
            return Value;
        }

        /// <summary>
        /// Disposes the held value if it is disposable.
        /// </summary>
        protected override void UnloadValue()
        {
            (Value as IDisposable)?.Dispose();
        }
    }
}

/*
 * Mesh resource holding a value made in code, along with an optional texture that it disposes
 * together with itself.
 */
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Resources;
using System;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class MeshResource : BaseResource
    {
        public TextureResource Texture { get; } = null;

        public MeshResource(object value, TextureResource texture)
        {
            // A fresh GUID string serves as this mesh's Source key.
            Source = Guid.NewGuid().ToString();
            Value = value;
            Texture = texture;
        }

        /// <summary>
        /// Disposes the texture too, so a texture shared with another owner is released here as
        /// well.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Value?.TryDispose();
            Texture?.Dispose();
        }

        protected override object LoadValue()
        {
            return Value;
        }

        protected override void UnloadValue()
        {
            // Clearing the texture's Source happens before the mesh value is disposed.
            if (Texture != null)
            {
                Texture.Source = null;
            }
            (Value as IDisposable)?.Dispose();
        }
    }
}

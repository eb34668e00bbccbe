/*
 * Holds one mesh vertex: a position, a normal, a texture coordinate, a color and an integer ID.
 * The getters are readonly, so reading a property on a readonly instance does not make a defensive
 * copy of the struct. AlterTextureCoordinate returns a new vertex instead of changing this one,
 * and keeps the other four values.
 */
using System.Diagnostics;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public struct MeshVector
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Vector3D position;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Vector3D normal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Vector2D textureCoordinate;

        /// <summary>
        /// These initializers run only through the declared constructors; default(MeshVector) or a
        /// new array element has an all-zero Color and a UniqueID of 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color color = Color.White;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int uniqueID = -1;

        public Vector3D Position
        {
            readonly get => position;
            set => position = value;
        }

        public Vector3D Normal
        {
            readonly get => normal;
            set => normal = value;
        }

        public Vector2D TextureCoordinate
        {
            readonly get => textureCoordinate;
            set => textureCoordinate = value;
        }

        public Color Color
        {
            readonly get => color;
            set => color = value;
        }

        public int UniqueID
        {
            readonly get => uniqueID;
            set => uniqueID = value;
        }

        /// <summary>
        /// The result keeps the given color and has a UniqueID of -1, because the chained call sets
        /// the ID and this body then reassigns the other four values.
        /// </summary>
        public MeshVector(Vector3D coordinate, Vector3D normal, Vector2D textureCoordinate, Color color)
            : this(coordinate, normal, textureCoordinate, Color.White, -1)
        {
            Position = coordinate;
            Normal = normal;
            TextureCoordinate = textureCoordinate;
            Color = color;
        }

        public MeshVector(Vector3D coordinate, Vector3D normal, Vector2D textureCoordinate, Color color, int uniqueID)
        {
            Position = coordinate;
            Normal = normal;
            TextureCoordinate = textureCoordinate;
            Color = color;
            UniqueID = uniqueID;
        }

        /// <summary>
        /// Alters the texture coordinate of the MeshVector instance while preserving its original position, normal, color and <see cref="UniqueID"/>.
        /// </summary>
        /// <param name="textureCoordinate">The new texture coordinate to be applied to the MeshVector.</param>
        /// <returns>A new MeshVector instance with the modified texture coordinate.</returns>
        public MeshVector AlterTextureCoordinate(Vector2D textureCoordinate) =>
            new MeshVector(Position, Normal, textureCoordinate, Color, UniqueID);
    }
}

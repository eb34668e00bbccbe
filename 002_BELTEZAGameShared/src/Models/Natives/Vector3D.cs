using System.Numerics;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// An immutable three-dimensional vector of floats, stored in JSON as "x,y,z".
    /// </summary>
    public readonly struct Vector3D : IEquatable<Vector3D>
    {
        #region Static Properties

        /// <summary>
        /// The vector (0, 0, 0).
        /// </summary>
        public static Vector3D Zero { get; } = new Vector3D(0f, 0f, 0f);

        /// <summary>
        /// The vector (1, 1, 1).
        /// </summary>
        public static Vector3D One { get; } = new Vector3D(1f, 1f, 1f);

        /// <summary>
        /// Stands for "no position": every component is NaN, so it differs from every real vector
        /// but equals itself.
        /// </summary>
        public static Vector3D Null { get; } = new Vector3D(float.NaN, float.NaN, float.NaN);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a vector from its components.
        /// </summary>
        public Vector3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the X component.
        /// </summary>
        public float X { get; }

        /// <summary>
        /// Gets the Y (vertical) component.
        /// </summary>
        public float Y { get; }

        /// <summary>
        /// Gets the Z component.
        /// </summary>
        public float Z { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns this vector with each component wrapped into [0, bound) of its axis, so a map
        /// width of 10 turns X = -1 into 9 and X = 12 into 2; a bound of 0 leaves that axis as it is.
        /// </summary>
        public Vector3D ClampTo(float x, float y, float z) => new Vector3D(Wrap(X, x), Wrap(Y, y), Wrap(Z, z));

        /// <summary>
        /// Returns this vector with each component rounded up to a whole number.
        /// </summary>
        public Vector3D Ceiling() => new Vector3D(MathF.Ceiling(X), MathF.Ceiling(Y), MathF.Ceiling(Z));

        /// <summary>
        /// Returns this vector with each component limited to [-limit, limit] of its axis.
        /// </summary>
        public Vector3D LimitTo(float x, float y, float z) => new Vector3D(Math.Clamp(X, -x, x), Math.Clamp(Y, -y, y), Math.Clamp(Z, -z, z));

        /// <summary>
        /// Returns the point <paramref name="amount"/> of the way to <paramref name="target"/> (0 gives this vector, 1 the target).
        /// </summary>
        public Vector3D Interpolate(Vector3D target, float amount) => new Vector3D(X + (target.X - X) * amount, Y + (target.Y - Y) * amount, Z + (target.Z - Z) * amount);

        /// <summary>
        /// Returns this vector rotated by the given angles in radians (about X, Y and Z).
        /// </summary>
        public Vector3D Rotate(float pitch, float yaw, float roll) => Transform(Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));

        /// <summary>
        /// Returns every component multiplied by <paramref name="factor"/>.
        /// </summary>
        public Vector3D Scale(float factor) => Scale(factor, factor, factor);

        /// <summary>
        /// Returns the components multiplied one by one.
        /// </summary>
        public Vector3D Scale(float x, float y, float z) => new Vector3D(X * x, Y * y, Z * z);

        /// <summary>
        /// Returns the components multiplied one by one by those of <paramref name="factor"/>.
        /// </summary>
        public Vector3D Scale(Vector3D factor) => Scale(factor.X, factor.Y, factor.Z);

        /// <summary>
        /// Returns this vector transformed by <paramref name="matrix"/>.
        /// </summary>
        public Vector3D Transform(Matrix4x4 matrix)
        {
            var result = Vector3.Transform(new Vector3(X, Y, Z), matrix);

            return new Vector3D(result.X, result.Y, result.Z);
        }

        /// <summary>
        /// Returns this vector moved by the given offsets.
        /// </summary>
        public Vector3D Translate(float dx, float dy, float dz) => new Vector3D(X + dx, Y + dy, Z + dz);

        /// <summary>
        /// Returns the sum of this vector and <paramref name="offset"/>.
        /// </summary>
        public Vector3D Translate(Vector3D offset) => Translate(offset.X, offset.Y, offset.Z);

        /// <summary>
        /// Returns this vector minus <paramref name="other"/>.
        /// </summary>
        public Vector3D Subtract(Vector3D other) => Translate(-other.X, -other.Y, -other.Z);

        /// <summary>
        /// Component-wise equality, where NaN equals NaN so <see cref="Null"/> equals itself.
        /// </summary>
        public bool Equals(Vector3D other) => X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);

        /// <inheritdoc/>
        public override bool Equals(object obj) => obj is Vector3D other && Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);

        private static float Wrap(float value, float bound) => bound == 0 ? value : value - bound * MathF.Floor(value / bound);

        #endregion
    }
}

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// An immutable two-dimensional vector of floats, stored in JSON as "x,y".
    /// </summary>
    public readonly struct Vector2D : IEquatable<Vector2D>
    {
        #region Static Properties

        /// <summary>
        /// The vector (0, 0).
        /// </summary>
        public static Vector2D Zero { get; } = new Vector2D(0f, 0f);

        /// <summary>
        /// The vector (1, 1).
        /// </summary>
        public static Vector2D One { get; } = new Vector2D(1f, 1f);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a vector from its components.
        /// </summary>
        public Vector2D(float x, float y)
        {
            X = x;
            Y = y;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the horizontal component.
        /// </summary>
        public float X { get; }

        /// <summary>
        /// Gets the vertical component.
        /// </summary>
        public float Y { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the point <paramref name="amount"/> of the way to <paramref name="target"/> (0 gives this vector, 1 the target).
        /// </summary>
        public Vector2D Interpolate(Vector2D target, float amount) => new Vector2D(X + (target.X - X) * amount, Y + (target.Y - Y) * amount);

        /// <summary>
        /// Returns this vector moved by the given offsets.
        /// </summary>
        public Vector2D Translate(float dx, float dy) => new Vector2D(X + dx, Y + dy);

        /// <summary>
        /// Returns this vector with each component multiplied by the factor of its axis.
        /// </summary>
        public Vector2D Scale(float x, float y) => new Vector2D(X * x, Y * y);

        /// <summary>
        /// Whether every component matches.
        /// </summary>
        public bool Equals(Vector2D other) => X.Equals(other.X) && Y.Equals(other.Y);

        /// <inheritdoc/>
        public override bool Equals(object obj) => obj is Vector2D other && Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(X, Y);

        #endregion
    }
}

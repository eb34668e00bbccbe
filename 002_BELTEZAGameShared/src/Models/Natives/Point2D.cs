namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// An immutable point of integer coordinates, stored in JSON as "x,y".
    /// </summary>
    public readonly struct Point2D : IEquatable<Point2D>
    {
        #region Static Properties

        /// <summary>
        /// The point (0, 0).
        /// </summary>
        public static Point2D Zero { get; } = new Point2D(0, 0);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a point from its coordinates.
        /// </summary>
        public Point2D(int x, int y)
        {
            X = x;
            Y = y;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the horizontal coordinate.
        /// </summary>
        public int X { get; }

        /// <summary>
        /// Gets the vertical coordinate.
        /// </summary>
        public int Y { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns this point moved by the given offsets.
        /// </summary>
        public Point2D Translate(int dx, int dy) => new Point2D(X + dx, Y + dy);

        /// <summary>
        /// Returns this point moved by <paramref name="offset"/>.
        /// </summary>
        public Point2D Translate(Point2D offset) => Translate(offset.X, offset.Y);

        /// <summary>
        /// Whether every component matches.
        /// </summary>
        public bool Equals(Point2D other) => X == other.X && Y == other.Y;

        /// <inheritdoc/>
        public override bool Equals(object obj) => obj is Point2D other && Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(X, Y);

        #endregion
    }
}

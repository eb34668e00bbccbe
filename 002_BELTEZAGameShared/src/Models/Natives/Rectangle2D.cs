namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// An immutable rectangle of integer coordinates, stored in JSON as "x,y,width,height".
    /// </summary>
    public readonly struct Rectangle2D : IEquatable<Rectangle2D>
    {
        #region Static Properties

        /// <summary>
        /// The empty rectangle at the origin.
        /// </summary>
        public static Rectangle2D Zero { get; } = new Rectangle2D(0, 0, 0, 0);

        /// <summary>
        /// Stands for "no rectangle" (e.g. unreadable JSON): every field is <see cref="int.MinValue"/>.
        /// </summary>
        public static Rectangle2D Null { get; } = new Rectangle2D(int.MinValue, int.MinValue, int.MinValue, int.MinValue);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a rectangle from its left, top, width and height.
        /// </summary>
        public Rectangle2D(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the left edge.
        /// </summary>
        public int X { get; }

        /// <summary>
        /// Gets the top edge.
        /// </summary>
        public int Y { get; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public int Height { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the rectangle <paramref name="amount"/> of the way to <paramref name="target"/>, each field rounded toward zero.
        /// </summary>
        public Rectangle2D Interpolate(Rectangle2D target, float amount) => new Rectangle2D(
            (int)(X + (target.X - X) * amount),
            (int)(Y + (target.Y - Y) * amount),
            (int)(Width + (target.Width - Width) * amount),
            (int)(Height + (target.Height - Height) * amount));

        /// <summary>
        /// Whether <paramref name="point"/> lies inside; the left and top edges are inside, the right and bottom edges are not.
        /// </summary>
        public bool IsInside(Point2D point) => point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;

        /// <summary>
        /// Whether the two rectangles share any area.
        /// </summary>
        public bool IsIntersecting(Rectangle2D other) => X < other.X + other.Width && other.X < X + Width && Y < other.Y + other.Height && other.Y < Y + Height;

        /// <summary>
        /// Returns this rectangle moved by the given offsets.
        /// </summary>
        public Rectangle2D Translate(int dx, int dy) => new Rectangle2D(X + dx, Y + dy, Width, Height);

        /// <summary>
        /// Whether every component matches.
        /// </summary>
        public bool Equals(Rectangle2D other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;

        /// <inheritdoc/>
        public override bool Equals(object obj) => obj is Rectangle2D other && Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);

        #endregion
    }
}

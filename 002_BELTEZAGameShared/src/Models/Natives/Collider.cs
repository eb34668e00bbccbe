namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Immutable collision geometry for the physics engine: a shape made of points relative to the
    /// collider's <see cref="Position"/>. <c>default(Collider)</c> is <see cref="Empty"/>.
    /// </summary>
    public readonly struct Collider : IEquatable<Collider>
    {
        #region Static Properties

        /// <summary>
        /// The collider with no geometry; bodies holding it are not registered with physics.
        /// </summary>
        public static Collider Empty { get; } = default;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the collision type of the body, such as a map tile's; <c>null</c> when it has none.
        /// </summary>
        public int? CollisionType { get; init; }

        /// <summary>
        /// Gets the kind of shape the points describe.
        /// </summary>
        public ColliderShape Shape { get; init; }

        /// <summary>
        /// Gets the position the points are relative to.
        /// </summary>
        public Vector3D Position { get; init; }

        /// <summary>
        /// Gets the shape's points, relative to <see cref="Position"/>.
        /// </summary>
        public Vector3D[] Points { get; init; }

        #endregion

        #region Static Methods

        /// <summary>
        /// Creates the convex hull of <paramref name="points"/>, placed at the origin.
        /// </summary>
        public static Collider ConvexHull(Vector3D[] points) => new Collider { Shape = ColliderShape.ConvexHull, Position = Vector3D.Zero, Points = points };

        #endregion

        #region Methods

        /// <summary>
        /// Returns the box around the points, relative to <see cref="Position"/>; <see cref="BoundingBox.Empty"/> when there are none.
        /// </summary>
        public BoundingBox GetRelativeBoundingBox()
        {
            if (Points == null || Points.Length == 0)
            {
                return BoundingBox.Empty;
            }

            var box = new BoundingBox(Points[0], Points[0]);

            foreach (var point in Points)
            {
                box = box.Combine(new BoundingBox(point, point));
            }

            return box;
        }

        /// <summary>
        /// Returns a copy whose points are scaled, axis by axis, about <see cref="Position"/>.
        /// </summary>
        public Collider Scale(Vector3D factor) => this with { Points = Points?.Select(point => point.Scale(factor)).ToArray() };

        /// <summary>
        /// Returns a copy moved by <paramref name="offset"/>.
        /// </summary>
        public Collider Translate(Vector3D offset) => this with { Position = Position.Translate(offset) };

        /// <summary>
        /// Equal when shape, collision type, position and every point match.
        /// </summary>
        public bool Equals(Collider other) =>
            Shape == other.Shape
            && CollisionType == other.CollisionType
            && Position.Equals(other.Position)
            && (Points == other.Points || (Points != null && other.Points != null && Points.SequenceEqual(other.Points)));

        /// <inheritdoc/>
        public override bool Equals(object obj) => obj is Collider other && Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(Shape, Position, Points?.Length ?? 0);

        #endregion
    }
}

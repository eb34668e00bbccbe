namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// An immutable axis-aligned box given by its minimum and maximum corners.
    /// </summary>
    public readonly struct BoundingBox
    {
        #region Static Properties

        /// <summary>
        /// The box of no size at the origin.
        /// </summary>
        public static BoundingBox Empty { get; } = new BoundingBox(Vector3D.Zero, Vector3D.Zero);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a box from its minimum and maximum corners.
        /// </summary>
        public BoundingBox(Vector3D minimum, Vector3D maximum)
        {
            MinimumX = minimum.X;
            MinimumY = minimum.Y;
            MinimumZ = minimum.Z;
            MaximumX = maximum.X;
            MaximumY = maximum.Y;
            MaximumZ = maximum.Z;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the smallest X.
        /// </summary>
        public float MinimumX { get; }

        /// <summary>
        /// Gets the smallest Y.
        /// </summary>
        public float MinimumY { get; }

        /// <summary>
        /// Gets the smallest Z.
        /// </summary>
        public float MinimumZ { get; }

        /// <summary>
        /// Gets the largest X.
        /// </summary>
        public float MaximumX { get; }

        /// <summary>
        /// Gets the largest Y.
        /// </summary>
        public float MaximumY { get; }

        /// <summary>
        /// Gets the largest Z.
        /// </summary>
        public float MaximumZ { get; }

        /// <summary>
        /// Gets the size along X.
        /// </summary>
        public float Width => MaximumX - MinimumX;

        /// <summary>
        /// Gets the size along Y.
        /// </summary>
        public float Height => MaximumY - MinimumY;

        /// <summary>
        /// Gets the size along Z.
        /// </summary>
        public float Depth => MaximumZ - MinimumZ;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the smallest box holding both this box and <paramref name="other"/>.
        /// </summary>
        public BoundingBox Combine(BoundingBox other) => new BoundingBox(
            new Vector3D(MathF.Min(MinimumX, other.MinimumX), MathF.Min(MinimumY, other.MinimumY), MathF.Min(MinimumZ, other.MinimumZ)),
            new Vector3D(MathF.Max(MaximumX, other.MaximumX), MathF.Max(MaximumY, other.MaximumY), MathF.Max(MaximumZ, other.MaximumZ)));

        /// <summary>
        /// Whether <paramref name="point"/> lies inside the box or on its faces.
        /// </summary>
        public bool IsInside(Vector3D point) =>
            point.X >= MinimumX && point.X <= MaximumX
            && point.Y >= MinimumY && point.Y <= MaximumY
            && point.Z >= MinimumZ && point.Z <= MaximumZ;

        /// <summary>
        /// Returns this box moved by the given offsets.
        /// </summary>
        public BoundingBox Translate(float dx, float dy, float dz) => new BoundingBox(
            new Vector3D(MinimumX + dx, MinimumY + dy, MinimumZ + dz),
            new Vector3D(MaximumX + dx, MaximumY + dy, MaximumZ + dz));

        /// <summary>
        /// Returns this box moved by <paramref name="offset"/>.
        /// </summary>
        public BoundingBox Translate(Vector3D offset) => Translate(offset.X, offset.Y, offset.Z);

        #endregion
    }
}

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// A sequence of source rectangles in a sprite texture, shown one after another.
    /// </summary>
    public class SpritePattern : Pattern
    {
        #region Fields

        private TimeSpan elapsed = TimeSpan.Zero;

        private List<Rectangle2D> frames = [];

        #endregion

        #region Properties

        /// <summary>
        /// Gets the frame at <see cref="FrameIndex"/>, or <see cref="Rectangle2D.Zero"/> when there is none.
        /// </summary>
        public Rectangle2D CurrentFrame => FrameIndex >= 0 && FrameIndex < Frames.Count ? Frames[FrameIndex] : Rectangle2D.Zero;

        /// <summary>
        /// Gets or sets the number of frames played; setting <see cref="Frames"/> sets it to their count.
        /// </summary>
        public int FrameCount { get; set; }

        /// <summary>
        /// Gets or sets the index of the frame shown.
        /// </summary>
        public int FrameIndex { get; set; }

        /// <summary>
        /// Gets or sets the frames' source rectangles.
        /// </summary>
        public List<Rectangle2D> Frames
        {
            get => frames;
            set
            {
                frames = value;
                FrameCount = value.Count;
            }
        }

        /// <summary>
        /// Gets or sets the time each frame is shown.
        /// </summary>
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// Gets or sets whether the pattern animates on its own, even while its owner stands still.
        /// </summary>
        public bool IsAutomatic { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Moves to the next frame each time a whole <see cref="Interval"/> has passed. After the last
        /// frame it goes back to the first when <see cref="Pattern.IsRecycling"/>, otherwise it stays on the last.
        /// </summary>
        public override void Update(TimeSpan interval)
        {
            if (FrameCount == 0 || Interval <= TimeSpan.Zero)
            {
                return;
            }

            elapsed += interval;

            while (elapsed >= Interval)
            {
                elapsed -= Interval;

                FrameIndex = FrameIndex + 1 < FrameCount ? FrameIndex + 1 : IsRecycling ? 0 : FrameCount - 1;
            }
        }

        #endregion
    }
}

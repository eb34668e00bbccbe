namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// The current settings of a video player slot, as given to <c>IVideoAgent.Play</c> and <c>Adjust</c>.
    /// </summary>
    public class VideoPlaybackDetails
    {
        #region Properties

        /// <summary>
        /// Gets or sets the color filter.
        /// </summary>
        public Color ColorMask { get; set; }

        /// <summary>
        /// Gets or sets the hue shift.
        /// </summary>
        public float HueShift { get; set; }

        /// <summary>
        /// Gets or sets the opacity, from <c>0.0</c> to <c>1.0</c>.
        /// </summary>
        public float Opacity { get; set; }

        /// <summary>
        /// Gets or sets the rotation about the video's center, in radians.
        /// </summary>
        public float Rotation { get; set; }

        /// <summary>
        /// Gets or sets the render area; null when none was given.
        /// </summary>
        public Rectangle2D? ScreenRectangle { get; set; }

        /// <summary>
        /// Gets or sets the volume, from <c>0.0</c> to <c>1.0</c>.
        /// </summary>
        public float Volume { get; set; }

        #endregion
    }
}

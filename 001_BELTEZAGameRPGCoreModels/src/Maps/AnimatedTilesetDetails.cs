using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A tileset slot whose image interleaves animation frames: each group of rows is followed by
    /// its other frames.
    /// </summary>
    [JsonTypeRegistry(typeof(AnimatedTilesetDetails), typeof(TilesetDetails))]
    public class AnimatedTilesetDetails : TilesetDetails
    {
        #region Properties

        /// <summary>
        /// Gets or sets the number of animation frames in the image.
        /// </summary>
        public int Frames { get; set; } = 1;

        #endregion
    }
}

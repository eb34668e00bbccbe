using BELTEZA.Game.Shared.Models.Natives;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// One slot of a tileset: an image cut into tile components.
    /// </summary>
    public class TilesetDetails
    {
        #region Properties

        /// <summary>
        /// Gets or sets the collision type of each component cell of the image: a tile tag index,
        /// where 0 or less means none and -1 blocks.
        /// </summary>
        public Dictionary<Point2D, int> CollisionTypes { get; set; } = new Dictionary<Point2D, int>();

        /// <summary>
        /// Gets or sets the path of the image; slots with the same path share one texture.
        /// </summary>
        public string ImageSource { get; set; }

        /// <summary>
        /// Gets or sets whether the slot holds terraforming tiles, whose image rows come in groups
        /// of six instead of two.
        /// </summary>
        public bool IsTerraforming { get; set; }

        #endregion
    }
}

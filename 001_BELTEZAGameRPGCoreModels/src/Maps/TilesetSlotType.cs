using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// Tile placement type
    /// </summary>
    public enum TilesetSlotType
    {
        /// <summary>
        /// The animated tile which uses one of the animation tracks connected to this tile and loops through those frames
        /// </summary>
        Animated,
        /// <summary>
        /// The terraforming tile to allow for changes in height
        /// </summary>
        Terraforming,
        /// <summary>
        /// The structure slot which will be a 1x2 tile placement at time of render
        /// </summary>
        Structure,
        /// <summary>
        /// The normal tile which is a flat tile occupying a 1x1 slot
        /// </summary>
        [Description("Normal")]
        Flat,
    }
}

using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Database.System.Scenes
{
    /// <summary>
    /// Describes how to deal with more then one tile, on different layers, occupying the same space
    /// </summary>
    public enum TileOverlapStrategy
    {
        /// <summary>
        /// Samples all tiles in the space and combines them into a mixed version of those tiles
        /// </summary>
        Combine = 0,
        /// <summary>
        /// The use first only
        /// </summary>
        [Description("Use First Layer Only")]
        UseFirstOnly = 1,
        /// <summary>
        /// The use last only
        /// </summary>
        [Description("Use Last Layer Only")]
        UseLastOnly = 2,
    }
}

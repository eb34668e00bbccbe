using BELTEZA.Game.Shared.Models;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A set of tile images that maps draw their tiles from.
    /// </summary>
    public class Tileset : Observable
    {
        #region Fields

        private List<TilesetDetails> allSlots = new List<TilesetDetails>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the flat table of slots; a tile component's source is an index into it.
        /// </summary>
        public List<TilesetDetails> AllSlots
        {
            get => allSlots;
            set => UpdateProperty(ref allSlots, value);
        }

        #endregion
    }
}

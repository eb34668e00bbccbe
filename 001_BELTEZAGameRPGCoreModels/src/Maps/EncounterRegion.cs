using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// An area of a map where walking counts towards random encounters.
    /// </summary>
    public class EncounterRegion : Observable
    {
        #region Fields

        private int id;
        private Rectangle2D region;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the identifier of the region within its map.
        /// </summary>
        public int ID
        {
            get => id;
            set => UpdateProperty(ref id, value);
        }

        /// <summary>
        /// Gets or sets the area in tiles: X and Width along the map's X axis, Y and Height along its Z axis.
        /// </summary>
        public Rectangle2D Region
        {
            get => region;
            set => UpdateProperty(ref region, value);
        }

        #endregion
    }
}

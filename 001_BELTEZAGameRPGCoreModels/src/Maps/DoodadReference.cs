using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// Places a doodad of the doodad database on a map.
    /// </summary>
    public class DoodadReference : Observable, IPosition
    {
        /// <summary>
        /// -1 means no doodad is selected.
        /// </summary>
        private int doodad = -1;
        private int id;
        private Vector3D position;

        /// <summary>
        /// Gets or sets the index into the doodad database.
        /// </summary>
        public int Doodad
        {
            get => doodad;
            set => UpdateProperty(ref doodad, value);
        }

        /// <summary>
        /// Gets or sets the reference's identifier on its map.
        /// </summary>
        public int ID
        {
            get => id;
            set => UpdateProperty(ref id, value);
        }

        /// <summary>
        /// Gets or sets the position in tiles.
        /// </summary>
        public Vector3D Position
        {
            get => position;
            set => UpdateProperty(ref position, value);
        }
    }
}

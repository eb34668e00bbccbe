using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// Places an entity of the entity database on a map.
    /// </summary>
    public class EntityReference : Observable, IPosition
    {
        /// <summary>
        /// -1 means no entity is selected.
        /// </summary>
        private int entity = -1;
        private int id;
        private Vector3D position;

        /// <summary>
        /// Gets or sets the index into the entity database.
        /// </summary>
        public int Entity
        {
            get => entity;
            set => UpdateProperty(ref entity, value);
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

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// An entity placed on a map or kept in the entity database, with its start position and the
    /// definitions of its local switches and variables.
    /// </summary>
    [JsonTypeRegistry(typeof(RPGEntity), typeof(Entity))]
    public class RPGEntity : Entity, IPosition
    {
        private int id;
        private Data locals = new Data();
        private Vector3D position;

        /// <summary>
        /// Gets or sets the entity's identifier; the actor built from it takes the same ID.
        /// </summary>
        public int ID
        {
            get => id;
            set => UpdateProperty(ref id, value);
        }

        /// <summary>
        /// Gets or sets the definitions of the entity's local switches and variables; each actor
        /// and persisted record builds its own runtime values from them.
        /// </summary>
        public Data Locals
        {
            get => locals;
            set => UpdateProperty(ref locals, value);
        }

        /// <summary>
        /// Gets or sets the start position in tiles.
        /// </summary>
        public Vector3D Position
        {
            get => position;
            set => UpdateProperty(ref position, value);
        }
    }
}

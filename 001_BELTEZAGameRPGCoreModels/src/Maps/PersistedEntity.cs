using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// An entity spawned at run time that the party keeps, so that it comes back with its own local
    /// switches and variables whenever its map is entered.
    /// </summary>
    public class PersistedEntity : IUniqueID
    {
        /// <summary>
        /// Gets or sets the id of the map the entity is on.
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// Gets or sets the position
        /// </summary>
        public Vector3D Position { get; set; }

        /// <summary>
        /// Gets or sets the index into the entity database
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the entity's switches
        /// </summary>
        public bool[] Switches { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier, shared with the entity's actor
        /// </summary>
        public Guid UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the entity's variables
        /// </summary>
        public Variable[] Variables { get; set; }
    }
}

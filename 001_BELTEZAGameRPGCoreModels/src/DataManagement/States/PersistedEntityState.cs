using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines the persisted entity state
    /// </summary>
    public class PersistedEntityState : IUniqueID
    {
        /// <summary>
        /// Gets or sets the map id
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// Gets or sets the position
        /// </summary>
        public Vector3D Position { get; set; }

        /// <summary>
        /// Gets or sets the reference index
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the entity's switches
        /// </summary>
        public bool[] Switches { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier
        /// </summary>
        public Guid UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the variables
        /// </summary>
        public string[] Variables { get; set; }

        /// <summary>
        /// Loads the state
        /// </summary>
        public virtual Models.Maps.PersistedEntity Load()
        {
            // Create the object
            Models.Maps.PersistedEntity entity = new Models.Maps.PersistedEntity() { MapID = MapID, Position = Position, ReferenceIndex = ReferenceIndex, UniqueID = UniqueID };

            // Copy the switches
            if (Switches?.Length > 0)
            {
                // A null or empty array leaves the entity's switches at their default, so an empty
                // saved array does not give the entity a zero-length array.
                entity.Switches = new bool[Switches.Length];
                // The switches are copied into a new array, so the live entity and this saved
                // record never share one.
                Array.Copy(Switches, entity.Switches, Switches.Length);
            }

            // Copy the variables
            if (Variables?.Length > 0)
            {
                // Each saved string is assigned into a Variable slot, which depends on a
                // conversion from string to Variable.
                entity.Variables = new Variable[Variables.Length];
                for (int x = 0; x < Variables.Length; x++) entity.Variables[x] = Variables[x];
            }

            // Return the entity
            return entity;
        }
    }
}

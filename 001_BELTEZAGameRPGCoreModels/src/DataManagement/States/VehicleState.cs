using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Database.Maps;
using BELTEZA.Game.Shared.Agents;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines a vehicle object
    /// </summary>
    public class VehicleState : ActorState
    {
        /// <summary>
        /// Gets or sets the passengers
        /// </summary>
        public List<Guid> Passengers { get; set; } = new List<Guid>();

        /// <summary>
        /// Gets or sets whether the actor has their character visible
        /// </summary>
        public bool IsCharacterVisible { get; set; }

        /// <summary>
        /// Gets or sets the reference index
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Loads the vehicle
        /// </summary>
        public virtual IVehicleActor Load()
        {
            // Create a new actor
            IVehicleActor actor = GameAgent.Composer.CreateNew<IVehicleActor>();

            // Load the states
            LoadData(actor);

            // Load the vehicle
            actor.Setup(this);

            // Return the actor
            return actor;
        }
    }
}

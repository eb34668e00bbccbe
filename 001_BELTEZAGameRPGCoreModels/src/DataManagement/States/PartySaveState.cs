using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines the party save state
    /// </summary>
    public class PartySaveState
    {
        /// <summary>
        /// Gets or sets the active members
        /// </summary>
        public List<HeroState> ActiveMembers { get; set; } = new List<HeroState>();

        /// <summary>
        /// Gets or sets the camera
        /// </summary>
        public Camera Camera { get; set; } = new Camera();

        /// <summary>
        /// Gets or sets the encounter steps
        /// </summary>
        public float EncounterSteps { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier this character is following
        /// </summary>
        public Guid Following { get; set; }

        /// <summary>
        /// Gets or sets the inactive members
        /// </summary>
        public List<HeroState> InactiveMembers { get; set; } = new List<HeroState>();

        /// <summary>
        /// Gets or sets the inventory
        /// </summary>
        public InventoryState Inventory { get; set; } = new InventoryState();

        /// <summary>
        /// Gets or sets the map id
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// Gets or sets the map position
        /// </summary>
        public Vector3D MapPosition { get; set; }

        /// <summary>
        /// Gets or sets the money
        /// </summary>
        public int Money { get; set; }

        /// <summary>
        /// Gets or sets the persistent entities
        /// </summary>
        public List<PersistedEntityState> PersistentEntities { get; set; } = new List<PersistedEntityState>();

        /// <summary>
        /// Gets or sets the persistent vehicles
        /// </summary>
        public List<PersistedVehicleState> PersistentVehicles { get; set; } = new List<PersistedVehicleState>();

        /// <summary>
        /// Gets or sets the steps
        /// </summary>
        public float Steps { get; set; }

        /// <summary>
        /// Gets or sets the vehicles
        /// </summary>
        public List<VehicleState> Vehicles { get; set; } = new List<VehicleState>();

        /// <summary>
        /// Loads the state
        /// </summary>
        public void Load()
        {
            // Clear
            RPGAgent.Party.ActiveMembers.Clear();
            // Both member lists are emptied before loading, so loading a save replaces the party
            // rather than adding to it.
            RPGAgent.Party.InactiveMembers.Clear();
            RPGAgent.Party.EncounterSteps = EncounterSteps;
            RPGAgent.Party.MapID = MapID;
            // Position, money and step counters are plain copies of the saved values.
            RPGAgent.Party.MapPosition = MapPosition;
            RPGAgent.Party.Money = Money;
            // The inventory is loaded before the heroes because hero equipment is restored through
            // the inventory manager.
            RPGAgent.Party.Steps = Steps;

            // Load the inventory
            Inventory.Load();

            // Load the members
            for (int x = 0; x < ActiveMembers?.Count; x++) RPGAgent.Party.ActiveMembers.Add(ActiveMembers[x].Load());
            // The null-conditional Count makes a null list behave like an empty one: the
            // comparison with null is false, so the loop is skipped.
            for (int x = 0; x < InactiveMembers?.Count; x++) RPGAgent.Party.InactiveMembers.Add(InactiveMembers[x].Load());

            // Find the follower
            if (Following != default)
            {
                // Members is searched after both lists are filled, so the saved following target
                // can be either an active or an inactive hero.
                for (int x = 0; x < RPGAgent.Party.Members.Count; x++)
                {
                    if (RPGAgent.Party.Members[x].UniqueID == Following)
                    {
                        // A saved following identifier that matches no member leaves Following
                        // unset here; the fallback below then covers it.
                        RPGAgent.Party.Following = RPGAgent.Party.Members[x];
                        break;
                    }
                }
            }

            // Handle not following
            if (RPGAgent.Party.Following == null && RPGAgent.Party.ActiveMembers.Count > 0) RPGAgent.Party.Following = RPGAgent.Party.ActiveMembers[0];

            // Assert the new persistent entities
            RPGAgent.Party.PersistentEntities = new List<Maps.PersistedEntity>();
            // The lists are replaced rather than cleared, so references held to the old lists keep
            // their old contents.
            for (int x = 0; x < PersistentEntities?.Count; x++) RPGAgent.Party.PersistentEntities.Add(PersistentEntities[x].Load());

            // Assert the new persistent vehicles
            RPGAgent.Party.PersistentVehicles = new List<Maps.PersistedVehicle>();
            for (int x = 0; x < PersistentVehicles?.Count; x++) RPGAgent.Party.PersistentVehicles.Add(PersistentVehicles[x].Load());

            // Assert the new vehicles
            RPGAgent.Party.Vehicles = new List<Actors.IVehicleActor>();
            // Each vehicle is rebuilt with its own Load, and the passengers are kept only as saved
            // identifiers.
            for (int x = 0; x < Vehicles?.Count; x++) RPGAgent.Party.Vehicles.Add(Vehicles[x].Load());
        }

        /// <summary>
        /// Loads the state core
        /// </summary>
        public void LoadCore()
        {
            // Load the camera
            RPGAgent.Party.Camera.Load(Camera);
        }
    }
}

/*
 * Keeps the player's party in one object: active and inactive heroes, inventory, money, camera,
 * map location, vehicles, persisted entity and vehicle records, and the game's global switches and
 * variables. The constructor fills the switches and variables through ResetData, and ResetData can
 * be called again later to start them over. ToState builds a PartySaveState from all of this,
 * sending heroes, inventory and vehicles through their own ToState methods. It copies the
 * persisted records field by field and turns the followed actor into its UniqueID.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Agents
{
    /// <summary>
    /// The player's party: its members, belongings and place in the world, and the game's global
    /// switches and variables.
    /// </summary>
    public class Party : IParty
    {
        #region Constructors

        /// <summary>
        /// Creates a party holding the database's initial global data.
        /// </summary>
        public Party()
        {
            // Running ResetData here means Switches and Variables are never null after
            // construction. When there is no database, or it has no Globals, a fresh Data object
            // supplies the initial values instead.
            ResetData();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The combined Members list puts these heroes first, so index 0 of Members is the first
        /// active hero.
        /// </summary>
        public ObservableCollection<IHero> ActiveMembers { get; set; } = new ObservableCollection<IHero>();

        public IBattleStatistics BattleStatistics { get; set; }

        public Camera Camera { get; } = new Camera();

        public float EncounterSteps { get; set; }

        /// <summary>
        /// Only this actor's UniqueID goes into the save. When nothing is being followed, the save
        /// gets the default ID.
        /// </summary>
        public IActor Following { get; set; }

        public ObservableCollection<IHero> InactiveMembers { get; set; } = new ObservableCollection<IHero>();

        public Inventory Inventory { get; set; } = new Inventory();

        /// <summary>
        /// Always false for a party.
        /// </summary>
        public bool IsSealed => false;

        public int MapID { get; set; }

        public Vector3D MapPosition { get; set; }

        /// <summary>
        /// Gets the active members followed by the inactive members.
        /// </summary>
        public IReadOnlyList<IHero> Members => ActiveMembers.Concat(InactiveMembers).ToList();

        public int Money { get; set; }

        /// <summary>
        /// The save keeps each entity's variables as their values only. A null variable becomes a
        /// null entry, and a null array stays null.
        /// </summary>
        public List<PersistedEntity> PersistentEntities { get; set; } = new List<PersistedEntity>();

        /// <summary>
        /// Every vehicle setting is copied one by one into a PersistedVehicleState, so a new field
        /// here must also be added to ToState.
        /// </summary>
        public List<PersistedVehicle> PersistentVehicles { get; set; } = new List<PersistedVehicle>();

        public TimeSpan PlayTime { get; set; }

        public float Steps { get; set; }

        /// <summary>
        /// Only ResetData replaces this array, and it always replaces Switches and Variables
        /// together.
        /// </summary>
        public bool[] Switches { get; private set; }

        public Variable[] Variables { get; private set; }

        /// <summary>
        /// Unlike PersistentVehicles, these live vehicle actors are saved through their own
        /// ToState.
        /// </summary>
        public List<IVehicleActor> Vehicles { get; set; } = new List<IVehicleActor>();

        #endregion

        #region Methods

        /// <summary>
        /// Sets the global switches and variables to the database's initial values.
        /// </summary>
        public void ResetData()
        {
            (Switches, Variables) = (GameAgent.Database?.Globals ?? new Data()).CreateInstance();
        }

        /// <summary>
        /// Changes the party into the state that <see cref="PartySaveState.Load"/> restores.
        /// </summary>
        public PartySaveState ToState() => new PartySaveState
        {
            ActiveMembers = ActiveMembers.Select(hero => hero.ToState()).ToList(),
            Camera = Camera,
            EncounterSteps = EncounterSteps,
            Following = Following?.UniqueID ?? default,
            InactiveMembers = InactiveMembers.Select(hero => hero.ToState()).ToList(),
            Inventory = Inventory.ToState(),
            MapID = MapID,
            MapPosition = MapPosition,
            Money = Money,
            PersistentEntities = PersistentEntities.Select(entity => new PersistedEntityState
            {
                MapID = entity.MapID,
                Position = entity.Position,
                ReferenceIndex = entity.ReferenceIndex,
                Switches = entity.Switches,
                UniqueID = entity.UniqueID,
                Variables = entity.Variables?.Select(variable => variable?.Value).ToArray(),
            }).ToList(),
            PersistentVehicles = PersistentVehicles.Select(vehicle => new PersistedVehicleState
            {
                CharacterModel = vehicle.CharacterModel,
                IdleCharacterModel = vehicle.IdleCharacterModel,
                IgnoresCollision = vehicle.IgnoresCollision,
                IgnoresGravity = vehicle.IgnoresGravity,
                IgnoresObstacles = vehicle.IgnoresObstacles,
                IsClipping = vehicle.IsClipping,
                IsPushable = vehicle.IsPushable,
                IsRegisteringIgnoredCollisions = vehicle.IsRegisteringIgnoredCollisions,
                IsTileTagRestrictive = vehicle.IsTileTagRestrictive,
                MapID = vehicle.MapID,
                Position = vehicle.Position,
                ReferenceIndex = vehicle.ReferenceIndex,
                Speed = vehicle.Speed,
                TileTags = vehicle.TileTags,
                UniqueID = vehicle.UniqueID,
            }).ToList(),
            Steps = Steps,
            Vehicles = Vehicles.Select(vehicle => vehicle.ToState()).ToList(),
        };

        #endregion
    }
}

using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Agents
{
    /// <summary>
    /// Represents a playable party agent.
    /// </summary>
    public interface IParty : ICoreInterface, IGlobalDataSource
    {
        /// <summary>
        /// The currently active members of this party.
        /// </summary>
        ObservableCollection<IHero> ActiveMembers { get; set; }

        /// <summary>
        /// The currently recorded battle statistics of this party.
        /// </summary>
        IBattleStatistics BattleStatistics { get; set; }

        /// <summary>
        /// The filtered view that the player is observing through.
        /// </summary>
        Camera Camera { get; }

        /// <summary>
        /// Gets or sets the progress of an on-going battle encounter.
        /// </summary>
        float EncounterSteps { get; set; }

        /// <summary>
        /// The character being followed by others.
        /// </summary>
        IActor Following { get; set; }

        /// <summary>
        /// The currently inactive members of this party.
        /// </summary>
        ObservableCollection<IHero> InactiveMembers { get; set; }

        /// <summary>
        /// The item and consumable inventory of this party, categorized in bags.
        /// </summary>
        Inventory Inventory { get; set; }

        /// <summary>
        /// The ID of the map that the player is on.
        /// </summary>
        int MapID { get; set; }

        /// <summary>
        /// The position of the player on their current map.
        /// </summary>
        Vector3D MapPosition { get; set; }

        /// <summary>
        /// All members of the party.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] IReadOnlyList<IHero> Members { get; }

        /// <summary>
        /// The currency of this party.
        /// </summary>
        int Money { get; set; }

        /// <summary>
        /// The entities to persist.
        /// </summary>
        List<PersistedEntity> PersistentEntities { get; set; }

        /// <summary>
        /// The vehicles to persist.
        /// </summary>
        List<PersistedVehicle> PersistentVehicles { get; set; }

        /// <summary>
        /// The amount of time the party has played this playthrough.
        /// </summary>
        TimeSpan PlayTime { get; set; }

        /// <summary>
        /// The amount of steps this party has taken.
        /// </summary>
        float Steps { get; set; }

        /// <summary>
        /// The vehicles that have a record in the map.
        /// </summary>
        List<IVehicleActor> Vehicles { get; set; }

        /// <summary>
        /// Resets all data of this party.
        /// </summary>
        void ResetData();

        /// <summary>
        /// Converts this party to a save state.
        /// </summary>
        /// <returns>The <see cref="PartySaveState"/> generated from this party.</returns>
        PartySaveState ToState();
    }
}

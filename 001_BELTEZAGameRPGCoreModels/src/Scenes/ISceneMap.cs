using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// Map
    /// </summary>
    /// <seealso cref="BaseModel"/>
    /// <seealso cref="CoreInterface"/>
    /// <seealso cref="IScene"/>
    /// <seealso cref="ISceneMapRendering"/>
    [Description("Map")]
    public interface ISceneMap : IScene, ISceneMapRendering
    {
        /// <summary>
        /// The reference to entities in map
        /// </summary>
        /// <value>
        /// The entities
        /// </value>
        List<IEntityActor> Entities { get; }
        /// <summary>
        /// Is invoking the menu allowed?
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is menu enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsMenuEnabled { get; set; }
        /// <summary>
        /// Is encountering any enemy parties allowed while traversing the map?
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is encounter enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsEncounterEnabled { get; }
        /// <summary>
        /// Is the BaseModel in process of transitioning to another BaseModel?
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is transferring; otherwise, <c>false</c>.
        /// </value>
        bool IsTransferring { get; }
        /// <summary>
        /// The reference to the currently rendered map
        /// </summary>
        /// <value>
        /// The map.
        /// </value>
        Map Map { get; }
        /// <summary>
        /// If <see cref="IsMenuEnabled"/> then the BELTEZA/GC/RPG/DB.System.Scenes.Map object points to a BELTEZA/GC/RPG/MU/<MenuSystem> defaulted to BELTEZA/GC/RPG/MU/NavigationMenu.Name
        /// </summary>
        /// <value>
        /// The menu.
        /// </value>
        Guid MenuID { get; set; }
        /// <summary>
        /// The reference to entities in map that use a <see cref="IVehicleBehaviourActor"/> instance of a <see cref="IVehicleActor"/>
        /// </summary>
        /// <value>
        /// The vehicles.
        /// </value>
        List<IVehicleActor> Vehicles { get; }
        /// <summary>
        /// Generates the entity actor.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="map">The map.</param>
        /// <returns>The new actor instance</returns>
        IEntityActor GenerateEntityActor(RPGEntity entity, Map map);
        /// <summary>
        /// Generates the vehicle actor.
        /// </summary>
        /// <param name="vehicle">The vehicle.</param>
        /// <param name="map">The map.</param>
        /// <returns>The new actor instance</returns>
        IVehicleActor GenerateVehicleActor(PersistedVehicle vehicle, Map map);
        /// <summary>
        /// Handles the projections.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="total">The total.</param>
        void HandleProjections(TimeSpan interval, TimeSpan total);
        /// <summary>
        /// Handles the scripts.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="total">The total.</param>
        void HandleScripts(TimeSpan interval, TimeSpan total);
        /// <summary>
        /// Fires any callbacks and scripts when the warping to the map is complete
        /// </summary>
        void OnMapEnter();
        /// <summary>
        /// Fires any callbacks and scripts when the warping off of the map is complete
        /// </summary>
        void OnMapExit();
        /// <summary>
        /// Renders the map and all elements on it.
        /// </summary>
        /// <param name="force">The force.</param>
        void Render(bool force);
        /// <summary>
        /// Resets the encounters.
        /// </summary>
        void ResetEncounters();
        /// <summary>
        /// Starts the battle against an external enemy party formation.
        /// </summary>
        /// <param name="enemyFormation">The enemy formation.</param>
        /// <param name="battleBackdrop">The battle backdrop.</param>
        /// <param name="victoryScript">The o victory script.</param>
        /// <param name="defeatScript">The o defeat script.</param>
        /// <param name="escapeScript">The o escape script.</param>
        void StartBattle(EnemyFormation enemyFormation, BattleBackdrop battleBackdrop, Script victoryScript, Script defeatScript, Script escapeScript);
        /// <summary>
        /// Immediately stops the party from moving.
        /// </summary>
        void StopPartyMovement();
        /// <summary>
        /// Summons the map scene.
        /// </summary>
        /// <param name="mapID">The map index.</param>
        /// <param name="mapPosition">The map position.</param>
        /// <param name="resetMap">if set to <c>true</c> [reset map].</param>
        void Transfer(int mapID, Vector3D mapPosition, bool resetMap = false);
        /// <summary>
        /// Updates the party.
        /// </summary>
        void UpdateParty();
    }
}

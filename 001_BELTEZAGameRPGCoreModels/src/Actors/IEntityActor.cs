using BELTEZA.Game.RPGCore.Models.Agents;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Actors
{
    /// <summary>
    /// Represents an entity actor agent.
    /// </summary>
    public interface IEntityActor : IActor, ILocalDataSource
    {
        /// <summary>
        /// The entity of the actor.
        /// </summary>
        RPGEntity Entity { get; }

        /// <summary>
        /// The embedded script handler of this entity.
        /// </summary>
        EntityActorScriptHandler EntityScriptHandler { get; }

        /// <summary>
        /// The unique ID of the actor.
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// Whether or not this entity is animating.
        /// </summary>
        bool IsEntityAnimating { get; }

        Vector3D Shake { get; set; }

        /// <summary>
        /// Sets up the actor for a given enemy and map.
        /// </summary>
        /// <param name="enemy">The enemy to setup.</param>
        /// <param name="map">The map to setup.</param>
        void Setup(Enemy enemy, Map map);

        /// <summary>
        /// Sets up the actor for a given entity and map.
        /// </summary>
        /// <param name="entity">The entity to setup.</param>
        /// <param name="map">The map to setup.</param>
        void Setup(RPGEntity entity, Map map);
    }
}

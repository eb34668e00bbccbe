using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// Basic Map <see cref="IScene"/> Properties
    /// </summary>
    /// <seealso cref="BaseModel"/>
    /// <seealso cref="IScene"/>
    public interface ISceneMapRendering : IScene
    {
        /// <summary>
        /// The reference to any RPG specific actors on this map.
        /// </summary>
        /// <value>
        /// The actors.
        /// </value>
        List<IActor> Actors { get; }
        /// <summary>
        /// The reference to existing doodads
        /// </summary>
        /// <value>
        /// The doodads.
        /// </value>
        List<IDoodadInstance> Doodads { get; }
        /// <summary>
        /// Gets the map render agent.
        /// </summary>
        /// <value>
        /// The map render agent.
        /// </value>
        IMapRenderAgent MapRenderAgent { get; }
        /// <summary>
        /// The reference to existing weathers
        /// </summary>
        /// <value>
        /// The weather effects.
        /// </value>
        List<WeatherInstance> WeatherEffects { get; }
        /// <summary>
        /// Adds the actor.
        /// </summary>
        /// <param name="actor">The actor.</param>
        void AddActor(IActor actor);
        /// <summary>
        /// Adds the weather.
        /// </summary>
        /// <param name="weather">The weather.</param>
        /// <param name="skipEnterScript">if set to <c>true</c> [skip enter script].</param>
        void AddWeather(WeatherInstance weather, bool skipEnterScript = false);
        /// <summary>
        /// Gets the physics object from reference.
        /// </summary>
        /// <param name="localDataSource">The local data source.</param>
        /// <param name="self">The self reference for any relative references.</param>
        /// <param name="reference">The reference.</param>
        /// <returns>
        /// A physics object reference if found or null
        /// </returns>
        IPhysicsObject GetPhysicsObjectFromReference(ILocalDataSource localDataSource, IPhysicsObject self, ActorReference reference);
        /// <summary>
        /// Removes the actor.
        /// </summary>
        /// <param name="actor">The actor.</param>
        /// <param name="dispose">if set to <c>true</c> [dispose].</param>
        void RemoveActor(IActor actor, bool dispose = true);
        /// <summary>
        /// Removes the weather.
        /// </summary>
        /// <param name="weather">The weather.</param>
        /// <param name="isImmediate">if set to <c>true</c> [is immediate].</param>
        /// <param name="skipExitScript">if set to <c>true</c> [skip exit script].</param>
        void RemoveWeather(WeatherInstance weather, bool isImmediate = false, bool skipExitScript = false);
    }
}

/*
 * Base types for movement steps: an observable definition with a Summary text, and a runtime
 * instance bound to one actor. The definition's Generate builds the instance and passes in the
 * actor, map actor controller, local data source and the invalid-movement flag. By default an
 * instance does nothing on Update, Reset or Dispose, and reports IsFinished as true, so a subclass
 * that does not override it finishes after its first Update inside a collection.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using System;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    public abstract class MovementElement : Observable
    {
        private string summary;

        /// <summary>
        /// Each subclass decides which instance type to build; the controller and flag are passed
        /// through so derived steps can use them through the protected properties.
        /// </summary>
        public abstract MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement);
        public string Summary { get => summary; set => UpdateProperty(ref summary, value); }
    }

    public abstract class MovementElementInstance : IDisposable
    {
        public IActor Actor { get; }
        public bool IgnoreInvalidMovement { get; }
        /// <summary>
        /// Defaults to finished, so only steps that take time, such as moving across several
        /// frames, need to override this.
        /// </summary>
        public virtual bool IsFinished => true;

        protected IMapActorController ActorController { get; }
        protected ILocalDataSource LocalData { get; }

        protected MovementElementInstance(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
        {
            Actor = actor;
            ActorController = actorController;
            IgnoreInvalidMovement = ignoreInvalidMovement;
            LocalData = localDataSource;
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// MovementCollectionInstance calls this on every element when the sequence rewinds, so a
        /// step that keeps progress must clear it here.
        /// </summary>
        public virtual void Reset()
        {
        }

        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
        }
    }
}

/*
 * Pauses a movement sequence by adding each Update interval to Elapsed until Elapsed reaches Wait.
 * A Wait of zero counts as finished before any Update. With a Wait of 1 second and updates of 0.4
 * seconds, it finishes after the third update, at 1.2 seconds. Reset sets Elapsed back to zero so
 * the pause can run again.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(WaitMovementElementInstance), typeof(MovementElementInstance))]
    public class WaitMovementElementInstance : MovementElementInstance
    {
        public TimeSpan Elapsed { get; private set; }

        public TimeSpan Wait { get; }

        public override bool IsFinished => this.Elapsed >= this.Wait;

        public WaitMovementElementInstance(WaitMovementElement waitElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            this.Wait = waitElement.Wait;
        }

        public override void Reset() => this.Elapsed = TimeSpan.Zero;

        public override void Update(TimeSpan interval, TimeSpan total) => this.Elapsed += interval;
    }
}

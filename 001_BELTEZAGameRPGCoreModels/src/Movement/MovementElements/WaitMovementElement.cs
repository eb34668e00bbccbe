/*
 * Editable movement element that stores how long a movement sequence pauses, with a duration of
 * zero by default. Generate passes that duration to a WaitMovementElementInstance bound to the
 * given actor, controller and local data.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(WaitMovementElement), typeof(MovementElement))]
    public class WaitMovementElement : MovementElement
    {
        public TimeSpan Wait
        {
            get => this.wait;
            set => this.UpdateProperty(ref this.wait, value);
        }
        private TimeSpan wait;

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            => new WaitMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }
}

/*
 * Runs the switch command of its element against the actor on each Update call, passing the actor
 * to Execute. The instance holds the same command object as the element, so edits made to that
 * object afterwards are also seen here.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using System;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(SwitchMovementElementInstance), typeof(MovementElementInstance))]
    public class SwitchMovementElementInstance : MovementElementInstance
    {
        public SwitchCommand SwitchCommand { get; set; }

        public SwitchMovementElementInstance(SwitchMovementElement switchElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            this.SwitchCommand = switchElement.SwitchCommand;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // A null command makes Update do nothing rather than throw.
            this.SwitchCommand?.Execute(this.Actor);
        }
    }
}

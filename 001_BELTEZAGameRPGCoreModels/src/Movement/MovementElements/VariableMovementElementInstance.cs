/*
 * Runs the variable command of its element against the actor on each Update call, passing the
 * actor to Execute. The instance holds the same command object as the element, so edits made to
 * that object afterwards are also seen here.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using System;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(VariableMovementElementInstance), typeof(MovementElementInstance))]
    public class VariableMovementElementInstance : MovementElementInstance
    {
        public VariableCommand VariableCommand { get; set; }

        public VariableMovementElementInstance(VariableMovementElement variableElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            this.VariableCommand = variableElement.VariableCommand;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // A null command makes Update do nothing rather than throw.
            this.VariableCommand?.Execute(this.Actor);
        }
    }
}

/*
 * Editable movement element that holds a VariableCommand, created empty by default and raised
 * through UpdateProperty when replaced. Generate builds a VariableMovementElementInstance for a
 * given actor, controller and local data, and that instance refers to this same command object.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(VariableMovementElement), typeof(MovementElement))]
    public class VariableMovementElement : MovementElement
    {
        public VariableCommand VariableCommand
        {
            get => this.variableCommand;
            set => this.UpdateProperty(ref this.variableCommand, value);
        }
        /// <summary>
        /// Starts as a new command rather than null, so a fresh element always has something to
        /// edit and run.
        /// </summary>
        private VariableCommand variableCommand = new VariableCommand();

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            => new VariableMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }
}

/*
 * Editable movement element that holds a SwitchCommand, created empty by default and raised
 * through UpdateProperty when replaced. Generate builds a SwitchMovementElementInstance for a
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
    [JsonTypeRegistry(typeof(SwitchMovementElement), typeof(MovementElement))]
    public class SwitchMovementElement : MovementElement
    {
        public SwitchCommand SwitchCommand
        {
            get => this.switchCommand;
            set => this.UpdateProperty(ref this.switchCommand, value);
        }
        /// <summary>
        /// Starts as a new command rather than null, so a fresh element always has something to
        /// edit and run.
        /// </summary>
        private SwitchCommand switchCommand = new SwitchCommand();

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            => new SwitchMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }
}

/*
 * Editable settings for rotating an actor: a direction of turn and how many direction steps to
 * turn. Only IsClockwise is stored; IsCounterClockwise mirrors it and is skipped by both
 * serializers. Generate passes these settings to a TurnMovementElementInstance.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(TurnMovementElement), typeof(MovementElement))]
    public class TurnMovementElement : MovementElement
    {
        public bool IsClockwise
        {
            get => this.isClockwise;
            // Passes both names, so that listeners to either property are told of one change.
            set => this.UpdateProperty(ref this.isClockwise, value, nameof(IsClockwise), nameof(IsCounterClockwise));
        }
        private bool isClockwise = true;

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsCounterClockwise
        {
            get => !this.IsClockwise;
            set => this.IsClockwise = !value;
        }

        public int TurnFactor
        {
            get => this.turnFactor;
            set => this.UpdateProperty(ref this.turnFactor, value);
        }
        /// <summary>
        /// Defaults to 0, which leaves the facing unchanged until a factor is set.
        /// </summary>
        private int turnFactor = 0;

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            => new TurnMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }
}

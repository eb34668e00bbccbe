using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    /// <summary>
    /// Movement route element that moves the actor one step: in a fixed Direction, or forward,
    /// backward, at random, up, down, toward or away from the hero, as its flags say.
    /// </summary>
    [JsonTypeRegistry(typeof(StepMovementElement), typeof(MovementElement))]
    public class StepMovementElement : MovementElement
    {
        /// <summary>
        /// The direction stepped in when no other flag is set.
        /// </summary>
        public CardinalDirection Direction
        {
            get => this.direction;
            set => this.UpdateProperty(ref this.direction, value);
        }
        private CardinalDirection direction;

        /// <summary>
        /// Also rises one level with the step, for actors that ignore gravity.
        /// </summary>
        public bool IsAscentStep
        {
            get => this.isAscentStep;
            set => this.UpdateProperty(ref this.isAscentStep, value);
        }
        private bool isAscentStep = false;

        public bool IsAwayFromHeroStep
        {
            get => this.isAwayFromHeroStep;
            set => this.UpdateProperty(ref this.isAwayFromHeroStep, value);
        }
        private bool isAwayFromHeroStep = false;

        public bool IsBackwardStep
        {
            get => this.isBackwardStep;
            set => this.UpdateProperty(ref this.isBackwardStep, value);
        }
        private bool isBackwardStep = false;

        /// <summary>
        /// Also sinks one level with the step, for actors that ignore gravity.
        /// </summary>
        public bool IsDescentStep
        {
            get => this.isDescentStep;
            set => this.UpdateProperty(ref this.isDescentStep, value);
        }
        private bool isDescentStep = false;

        public bool IsForwardStep
        {
            get => this.isForwardStep;
            set => this.UpdateProperty(ref this.isForwardStep, value);
        }
        private bool isForwardStep = false;

        public bool IsRandomStep
        {
            get => this.isRandomStep;
            set => this.UpdateProperty(ref this.isRandomStep, value);
        }
        private bool isRandomStep = false;

        public bool IsTowardHeroStep
        {
            get => this.isTowardHeroStep;
            set => this.UpdateProperty(ref this.isTowardHeroStep, value);
        }
        private bool isTowardHeroStep = false;

        /// <summary>
        /// Steps only up or down, without moving across the map.
        /// </summary>
        public bool IsVerticalMovementOnly
        {
            get => this.isVerticalMovementOnly;
            set => this.UpdateProperty(ref this.isVerticalMovementOnly, value);
        }
        private bool isVerticalMovementOnly = false;

        /// <summary>
        /// Length of the step in tiles; the default of 1 is a single tile.
        /// </summary>
        public float StepFactor
        {
            get => this.stepFactor;
            set => this.UpdateProperty(ref this.stepFactor, value);
        }
        private float stepFactor = 1;

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            => new StepMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }
}

/*
 * Holds the settings for a step that moves the action's user relative to where it stands. The
 * settings cover how far toward the targets to go, how long the move takes (half a second by
 * default), whether to stop at the target's center or at its edge, and whether to arc along a
 * parabola with per-axis factors. It can also send the user back to its starting position instead.
 * Generate builds a RelativeMovementActionSequenceElementInstance that reads these once and
 * performs the movement. Every setter goes through UpdateProperty.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;
    using System;

    [JsonTypeRegistry(typeof(RelativeMovementActionSequenceElement), typeof(ActionSequenceElement))]
    public class RelativeMovementActionSequenceElement : ActionSequenceElement, IContiguousActionSequenceElement
    {
        /// <summary>
        /// The share of the way from the user's start to the averaged target point, passed as the
        /// interpolation factor. 0.1 moves a tenth of the way and 1 reaches the point.
        /// </summary>
        private float distance = (float)0.1;

        private TimeSpan duration = TimeSpan.FromSeconds(0.5);

        /// <summary>
        /// When true, the aim is the target's position itself; when false, it is offset to the
        /// target's side that faces the user.
        /// </summary>
        private bool includeCenter = false;

        private bool isParabolic = false;

        /// <summary>
        /// Per-axis arc size. The instance scales these by sin(π·t) and then by the move's length,
        /// so the arc is zero at both ends of the move.
        /// </summary>
        private float parabolicFactorX = (float)0.1;

        private float parabolicFactorY = (float)0.1;

        private float parabolicFactorZ = (float)0.1;

        /// <summary>
        /// When true, Distance and IncludeCenter are not used and the user moves back to its
        /// StartingPosition.
        /// </summary>
        private bool returnToStartingPosition = false;

        public float Distance
        {
            get
            {
                return this.distance;
            }
            set
            {
                this.UpdateProperty(ref this.distance, value, nameof(this.Distance));
            }
        }

        public TimeSpan Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.UpdateProperty(ref this.duration, value, nameof(this.Duration));
            }
        }

        public bool IncludeCenter
        {
            get
            {
                return this.includeCenter;
            }
            set
            {
                this.UpdateProperty(ref this.includeCenter, value, nameof(this.IncludeCenter));
            }
        }

        public bool IsParabolic
        {
            get
            {
                return this.isParabolic;
            }
            set
            {
                this.UpdateProperty(ref this.isParabolic, value, nameof(this.IsParabolic));
            }
        }

        public float ParabolicFactorX
        {
            get
            {
                return this.parabolicFactorX;
            }
            set
            {
                this.UpdateProperty(ref this.parabolicFactorX, value, nameof(this.ParabolicFactorX));
            }
        }

        public float ParabolicFactorY
        {
            get
            {
                return this.parabolicFactorY;
            }
            set
            {
                this.UpdateProperty(ref this.parabolicFactorY, value, nameof(this.ParabolicFactorY));
            }
        }

        public float ParabolicFactorZ
        {
            get
            {
                return this.parabolicFactorZ;
            }
            set
            {
                this.UpdateProperty(ref this.parabolicFactorZ, value, nameof(this.ParabolicFactorZ));
            }
        }

        public bool ReturnToStartingPosition
        {
            get
            {
                return this.returnToStartingPosition;
            }
            set
            {
                this.UpdateProperty(ref this.returnToStartingPosition, value, nameof(this.ReturnToStartingPosition));
            }
        }

        public RelativeMovementActionSequenceElement()
        {
            this.Name = "Relative Movement";
        }

        /// <summary>
        /// Called per action; the instance copies these settings in its constructor.
        /// </summary>
        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new RelativeMovementActionSequenceElementInstance(this, action);
        }
    }
}

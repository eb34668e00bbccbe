/*
 * Stores the settings for a color-flash step: a start and end color, a fade duration that defaults
 * to one second, whether the flash is instant, and whether it hits the action's user or its
 * targets. Generate hands these to a ColorFlashActionSequenceElementInstance, which does the
 * timing. Setters notify through UpdateProperty. IsContigous has no field of its own and mirrors
 * IsInstant inverted, while IsUser and IsTarget switch each other off when one is turned on.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Animations;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    [JsonTypeRegistry(typeof(ColorFlashActionSequenceElement), typeof(ActionSequenceElement))]
    public class ColorFlashActionSequenceElement : ActionSequenceElement, IContiguousActionSequenceElement
    {
        /// <summary>
        /// Only used when IsInstant is false; an instant flash shows End at once.
        /// </summary>
        private TimeSpan duration = TimeSpan.FromSeconds(1);
        private Color end;
        private bool isInstant;
        private bool isTarget = false;
        private bool isUser = true;
        /// <summary>
        /// Shown on the first update of a timed flash, then blended toward End.
        /// </summary>
        private Color start;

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

        public Color End
        {
            get
            {
                return this.end;
            }
            set
            {
                this.UpdateProperty(ref this.end, value, nameof(this.End));
            }
        }

        /// <summary>
        /// Needed for IContiguousActionSequenceElement. It has no backing field: reading it gives
        /// the opposite of IsInstant, and setting it goes through the IsInstant setter.
        /// </summary>
        public bool IsContigous
        {
            get
            {
                return !this.IsInstant;
            }
            set
            {
                this.IsInstant = !value;
            }
        }

        public bool IsInstant
        {
            get
            {
                return this.isInstant;
            }
            set
            {
                this.UpdateProperty(ref this.isInstant, value, nameof(this.IsInstant));
            }
        }

        public bool IsTarget
        {
            get
            {
                return this.isTarget;
            }
            set
            {
                // Turning IsTarget on turns IsUser off. Turning it off leaves IsUser unchanged, so
                // both can be false, which the instance treats as aiming at the action's targets.
                if (this.UpdateProperty(ref this.isTarget, value, nameof(this.IsTarget)))
                {
                    if (value)
                    {
                        this.IsUser = false;
                    }
                }
            }
        }

        public bool IsUser
        {
            get
            {
                return this.isUser;
            }
            set
            {
                // Mirror of the IsTarget rule. Because only a real change triggers the other
                // setter, the pair stops after one step.
                if (this.UpdateProperty(ref this.isUser, value, nameof(this.IsUser)))
                {
                    if (value)
                    {
                        this.IsTarget = false;
                    }
                }
            }
        }

        public Color Start
        {
            get
            {
                return this.start;
            }
            set
            {
                this.UpdateProperty(ref this.start, value, nameof(this.Start));
            }
        }

        public ColorFlashActionSequenceElement()
        {
            this.Name = "Color Flash";
        }

        /// <summary>
        /// Called per action; the instance constructor copies these settings.
        /// </summary>
        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new ColorFlashActionSequenceElementInstance(this, action);
        }
    }
}

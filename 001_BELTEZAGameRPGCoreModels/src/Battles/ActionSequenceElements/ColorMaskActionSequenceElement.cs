/*
 * Stores the settings of a color-mask step: start and end colors, a duration that defaults to one
 * second, and whether the change is instant. Unlike the color flash, it has no user or target
 * choice; the instance made by Generate always acts on the action's user. Setters notify through
 * UpdateProperty, and IsContigous is IsInstant inverted, with no field of its own.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Animations;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    [JsonTypeRegistry(typeof(ColorMaskActionSequenceElement), typeof(ActionSequenceElement))]
    public class ColorMaskActionSequenceElement : ActionSequenceElement, IContiguousActionSequenceElement
    {
        /// <summary>
        /// Not used when IsInstant is set.
        /// </summary>
        private TimeSpan duration = TimeSpan.FromSeconds(1);
        private Color end;
        private bool isInstant;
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
        /// Satisfies IContiguousActionSequenceElement by reading and writing IsInstant, so changing
        /// either one changes both.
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

        public ColorMaskActionSequenceElement()
        {
            this.Name = "Color Mask";
        }

        /// <summary>
        /// Called per action; the instance reads these settings in its constructor.
        /// </summary>
        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new ColorMaskActionSequenceElementInstance(this, action);
        }
    }
}

/*
 * Drives the action user's ColorMask from Start to End over Duration, or sets End at once when the
 * step is instant. Each Update adds the interval to Elapsed and writes the interpolated color.
 * When Elapsed reaches Duration, it is clamped and End is written exactly, which makes IsFinished
 * true.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.RPGCore.Models.Actors;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Animations;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    [JsonTypeRegistry(typeof(ColorMaskActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class ColorMaskActionSequenceElementInstance : ActionSequenceElementInstance
    {
        private TimeSpan Duration { get; }

        private TimeSpan Elapsed { get; set; }

        private Color End { get; }

        private bool IsInstant { get; }

        private Color Start { get; }

        /// <summary>
        /// Always the action's user, fixed at construction.
        /// </summary>
        private IBattler Target { get; }

        public override bool IsFinished
        {
            get
            {
                return this.IsInstant || this.Elapsed >= this.Duration;
            }
        }

        public ColorMaskActionSequenceElementInstance(ColorMaskActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.Duration = element.Duration;
            this.End = element.End;
            this.IsInstant = element.IsInstant;
            this.Start = element.Start;
            this.Target = action.User;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (this.IsInstant)
            {
                this.Target.ColorMask = this.End;
            } else
            {
                // Start is written first and is then replaced, in the same update, by the
                // interpolated color below.
                if (this.Elapsed == TimeSpan.Zero)
                {
                    this.Target.ColorMask = this.Start;
                }

                this.Elapsed += interval;

                // Example: with a Duration of 1 s and Elapsed at 300 ms, the factor is 0.3. If
                // Elapsed overshoots, say to 1.1 s, the block below overwrites the result with
                // End.
                this.Target.ColorMask = this.Start.Interpolate(this.End, (float)(this.Elapsed.TotalMilliseconds / this.Duration.TotalMilliseconds));
                if (this.Elapsed >= this.Duration)
                {
                    this.Elapsed = this.Duration;

                    this.Target.ColorMask = this.End;
                }
            }
        }
    }
}

/*
 * Runs a color flash on the action's user or targets by adding a flash animation to each battler
 * on every update. An instant flash adds the End color on each update and counts as finished from
 * the start. A timed flash shows Start on the first update, then a color interpolated from Start
 * to End by the share of Duration elapsed, and End once Duration is reached. Elapsed is the only
 * state that changes, and IsFinished compares it with Duration.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.RPGCore.Models.Actors;
    using BELTEZA.Game.Shared.Attributes;
    using BELTEZA.Game.Shared.Models.Animations;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    [JsonTypeRegistry(typeof(ColorFlashActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class ColorFlashActionSequenceElementInstance : ActionSequenceElementInstance
    {
        private TimeSpan Duration { get; }

        private TimeSpan Elapsed { get; set; }

        private Color End { get; }

        private bool IsInstant { get; }

        private Color Start { get; }

        /// <summary>
        /// Fixed at construction: a one-element array holding the user, or the action's own Targets
        /// array.
        /// </summary>
        private IBattler[] Targets { get; }

        public override bool IsFinished
        {
            get
            {
                // Instant flashes report finished from construction on; timed ones do so once
                // Elapsed reaches Duration, which Update clamps to exactly Duration.
                return this.IsInstant || this.Elapsed >= this.Duration;
            }
        }

        public ColorFlashActionSequenceElementInstance(ColorFlashActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.Duration = element.Duration;
            this.End = element.End;
            this.IsInstant = element.IsInstant;
            this.Start = element.Start;
            if (element.IsUser)
            {
                this.Targets = new IBattler[] { action.User };
            }
            else
            {
                this.Targets = action.Targets;
            }
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // previous stays zero for the whole first update, so every target gets the Start
            // flash, not just the first one in the loop.
            var previous = this.Elapsed;
            foreach (var target in this.Targets)
            {
                if (this.IsInstant)
                {
                    target.Animations.Add(AnimationInstance.FlashAnimationInstance(this.End, target));
                } else
                {
                    if (previous == TimeSpan.Zero)
                    {
                        // On the first update Start is added before the interpolated color, so
                        // each battler gets two flashes in that update.
                        target.Animations.Add(AnimationInstance.FlashAnimationInstance(this.Start, target));
                    }

                    // Elapsed is taken from its value at the start of this Update, so every target
                    // sees the same progress and the fade follows real time.
                    this.Elapsed = previous + interval;
                    // Clamping keeps the blend factor from passing 1 and makes IsFinished's
                    // comparison exact.
                    if (this.Elapsed >= this.Duration)
                    {
                        this.Elapsed = this.Duration;
                        target.Animations.Add(AnimationInstance.FlashAnimationInstance(this.End, target));
                    }
                    else
                    {
                        // Example: with a Duration of 1 s and intervals of 250 ms, the factor is
                        // 0.25, 0.5 and 0.75; then Elapsed reaches 1 s and End is added instead.
                        target.Animations.Add(AnimationInstance.FlashAnimationInstance(this.Start.Interpolate(this.End, (float)(this.Elapsed.TotalMilliseconds / this.Duration.TotalMilliseconds)), target));
                    }
                }
            }
        }
    }
}

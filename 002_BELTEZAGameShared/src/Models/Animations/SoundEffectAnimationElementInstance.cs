/*
 * Plays one sound effect per run of an animation. The first Update after construction or Reset
 * plays it and sets HasPlayed; later updates do nothing until Reset clears the flag.
 */
namespace BELTEZA.Game.Shared.Models.Animations
{
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Models.Agents;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Resources;
    using System;

    /// <summary>
    /// Defines a simple sound effect animation.
    /// </summary>
    public class SoundEffectAnimationElementInstance : AnimationElementInstance
    {
        /// <summary>
        /// Specifies the sound effect resource to play for the animation.
        /// </summary>
        public SoundEffectResource SoundEffect { get; }

        private bool HasPlayed { get; set; }

        /// <summary>
        /// Passes no camera callback to the base, since nothing here draws. A null element passes a
        /// null Sound to SoundEffectResource.
        /// </summary>
        public SoundEffectAnimationElementInstance(SoundEffectAnimationElement soundEffectAnimationElement, AnimationInstance animationInstance) : base(null, animationInstance)
        {
            this.SoundEffect = new SoundEffectResource(soundEffectAnimationElement?.Sound);
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Dispose()
        {
            // Releases the resource created in the constructor.
            this.SoundEffect?.Dispose();
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Reset()
        {
            this.HasPlayed = false;
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (this.HasPlayed)
                return;

            GameAgent.Audio.Play(this.SoundEffect);

            this.HasPlayed = true;
        }
    }
}

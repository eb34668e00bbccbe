/*
 * Animation step that plays a sound effect once. The element holds a Sound, and each generated
 * instance wraps it in its own SoundEffectResource, made when the instance is built and released
 * in Dispose. Update plays the sound on the first call after construction or Reset and does
 * nothing afterwards. In design mode that first call marks the sound as played without playing it.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;

namespace BELTEZA.Game.Shared.Models.Animations.Elements
{
    [JsonTypeRegistry(typeof(SoundEffectAnimationElement), typeof(AnimationElement))]
    public class SoundEffectAnimationElement : AnimationElement
    {
        private Sound sound = new Sound();

        public Sound Sound
        {
            get => sound;
            set => this.UpdateProperty(ref sound, value);
        }

        public SoundEffectAnimationElement()
        {
            Name = "Sound Effect";
        }

        public override AnimationElementInstance Generate(AnimationInstance animationInstance, bool useScreenCoordinates = false)
        {
            return new SoundEffectAnimationElementInstance(this, animationInstance);
        }
    }

    [JsonTypeRegistry(typeof(SoundEffectAnimationElementInstance), typeof(AnimationElementInstance))]
    public class SoundEffectAnimationElementInstance : AnimationElementInstance
    {
        public SoundEffectResource SoundEffect { get; }

        private bool HasPlayed { get; set; }

        public SoundEffectAnimationElementInstance(SoundEffectAnimationElement soundEffectAnimationElement, AnimationInstance animationInstance) : base(animationInstance)
        {
            SoundEffect = new SoundEffectResource(soundEffectAnimationElement?.Sound);
        }

        public override void Dispose()
        {
            SoundEffect?.Dispose();
        }

        public override void Reset()
        {
            HasPlayed = false;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // HasPlayed is set on both paths, so the sound can't play again until Reset clears it.
            if (HasPlayed) return;

            if (IsInDesignMode)
            {
                HasPlayed = true;

                return;
            }

            GameAgent.Audio.Play(SoundEffect);

            HasPlayed = true;
        }
    }
}

/*
 * Configures a sound that plays as part of an animation. Generate ignores the camera callback and
 * useScreenCoordinates and builds its instance from only this element and the animation instance.
 */
namespace BELTEZA.Game.Shared.Models.Animations
{
	using BELTEZA.Game.Shared.Models.Agents;
	using BELTEZA.Game.Shared.Models.Natives;
	using Newtonsoft.Json;
	using System;

    /// <summary>
    /// Defines a sound effect animation.
    /// </summary>
    public class SoundEffectAnimationElement : AnimationElement
    {
        public SoundEffectAnimationElement() : base()
        {
            this.Name = "Sound Effect";
        }

        /// <see cref="AnimationElement"/>
        public override AnimationElementInstance Generate(Func<Camera> cameraCallback, AnimationInstance animationInstance, bool useScreenCoordinates = false) => new SoundEffectAnimationElementInstance(this, animationInstance);

        public Sound Sound
        {
            get => this.sound;
            set => this.UpdateProperty(ref this.sound, value);
        }
        /// <summary>
        /// Starts as a new Sound, so it is not null unless set to null.
        /// </summary>
        private Sound sound = new Sound();
	}
}

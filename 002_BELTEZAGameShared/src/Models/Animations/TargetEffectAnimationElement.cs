/*
 * Describes an effect on an animation's target, made of a colour mask, a flash colour and a screen
 * flag. Generate turns it into a TargetEffectAnimationElementInstance that copies all three; Tween
 * builds the frames between two such effects.
 */
namespace BELTEZA.Game.Shared.Models.Animations
{
    using BELTEZA.Game.Shared.Models.Agents;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;
    using System.Collections.Generic;

    public class TargetEffectAnimationElement : AnimationElement
    {
        /// <summary>
        /// Gets or sets the color that all game textures are multiplied by.
        /// </summary>
        public Color ColorMask
        {
            get => this.colorMask;
            set => this.UpdateProperty(ref this.colorMask, value);
        }
        private Color colorMask = Color.White;

        /// <summary>
        /// Gets or sets the target flash color.
        /// </summary>
        public Color Flash
        {
            get => this.flash;
            set => this.UpdateProperty(ref this.flash, value);
        }
        private Color flash = Color.TransparentWhite;

        public bool IsScreen
        {
            get => this.isScreen;
            set => this.UpdateProperty(ref this.isScreen, value);
        }
        private bool isScreen = false;

        /// <see cref="AnimationElement"/>
        public override bool IsTweenable => true;

        public TargetEffectAnimationElement() : base() 
        {
            this.Name = "Target";
        }

        /// <see cref="AnimationElement"/>
        public override AnimationElementInstance Generate(Func<Camera> cameraCallback, AnimationInstance animationInstance, bool useScreenCoordinates = false) => new TargetEffectAnimationElementInstance(this, cameraCallback, animationInstance);

        /// <see cref="AnimationElement"/>
        public override AnimationElement[] Tween(AnimationElement target, int frames, float rate)
        {
            var results = new List<AnimationElement>();

            // The target's properties are read below, so callers must pass a
            // TargetEffectAnimationElement.
            var effect = target as TargetEffectAnimationElement;
            // Frames 1 through frames use the amount rate × frame for ColorMask and Flash; with
            // rate 0.5 and frames 2 the amounts are 0.5 and 1.0. IsScreen is not interpolated:
            // every generated frame takes the target's value.
            for (var frame = 1; frame <= frames; frame++)
            {
                results.Add(new TargetEffectAnimationElement
                {
                    ColorMask = this.ColorMask.Interpolate(effect.ColorMask, rate * frame),

                    Flash = this.Flash.Interpolate(effect.Flash, rate * frame),

                    IsScreen = effect.IsScreen
                });
            }

            return results.ToArray();
        }
    }
}

/*
 * Animation step carrying a color mask, a flash color and a screen flag for the animation target
 * or the screen. Tween builds in-between copies of the element toward another
 * TargetEffectAnimationElement. Generate copies the element's values into an instance that exposes
 * them read-only, apart from IsScreen.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Animations.Elements
{
    [JsonTypeRegistry(typeof(TargetEffectAnimationElement), typeof(AnimationElement))]
    public class TargetEffectAnimationElement : AnimationElement
    {
        private Color colorMask = Color.White;

        private Color flash = Color.TransparentWhite;

        private bool isScreen = false;

        public Color ColorMask 
        { 
            get => colorMask;
            set => this.UpdateProperty(ref colorMask, value);
        }

        public Color Flash
        {
            get => flash;
            set => this.UpdateProperty(ref flash, value);
        }

        public bool IsScreen
        {
            get => isScreen;
            set => this.UpdateProperty(ref isScreen, value);
        }

        public override bool IsTweenable => true;

        public TargetEffectAnimationElement()
        {
            Name = "Target";
        }

        public override AnimationElementInstance Generate(AnimationInstance animationInstance, bool useScreenCoordinates = false)
        {
            return new TargetEffectAnimationElementInstance(this, animationInstance);
        }

        /// <summary>
        /// Produces one element for each step i from 1 through frames, interpolating ColorMask and
        /// Flash by rate * i, so the starting values themselves aren't included. With frames 4 and
        /// rate 0.25, the amounts are 0.25, 0.5, 0.75 and 1, and the last one matches the target.
        /// IsScreen isn't interpolated; every tween takes the target's value.
        /// </summary>
        public override AnimationElement[] Tween(AnimationElement target, int frames, float rate)
        {
            List<AnimationElement> tweens = new List<AnimationElement>();

            TargetEffectAnimationElement targetElement = target as TargetEffectAnimationElement;

            for (int i = 1; i <= frames; i++)
            {
                tweens.Add(new TargetEffectAnimationElement
                {
                    ColorMask = ColorMask.Interpolate(targetElement.ColorMask, rate * i),
                    Flash = Flash.Interpolate(targetElement.Flash, rate * i),
                    IsScreen = targetElement.IsScreen
                });
            }

            return tweens.ToArray();
        }
    }

    [JsonTypeRegistry(typeof(TargetEffectAnimationElementInstance), typeof(AnimationElementInstance))]
    public class TargetEffectAnimationElementInstance : AnimationElementInstance
    {
        /// <summary>
        /// ColorMask and Flash are get-only, so once the constructor copies the element's colors
        /// they can't change.
        /// </summary>
        public Color ColorMask { get; } = Color.White;

        public Color Flash { get; } = Color.TransparentWhite;

        public bool IsScreen { get; set; }

        public TargetEffectAnimationElementInstance(TargetEffectAnimationElement targetEffectAnimationElement, AnimationInstance animationInstance) : base(animationInstance)
        {
            ColorMask = targetEffectAnimationElement.ColorMask;
            Flash = targetEffectAnimationElement.Flash;
            IsScreen = targetEffectAnimationElement.IsScreen;
        }
    }
}

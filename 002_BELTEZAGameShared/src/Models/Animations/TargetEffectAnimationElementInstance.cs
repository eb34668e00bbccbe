namespace BELTEZA.Game.Shared.Models.Animations
{
    using Agents;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    /// <summary>
    /// Holds the colors captured when the instance is generated. It does no drawing or updating of
    /// its own; consumers read these values.
    /// </summary>
    public class TargetEffectAnimationElementInstance : AnimationElementInstance
    {
        public bool IsScreen
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the color mask for all game textures at the time of generation.
        /// </summary>
        public Color ColorMask { get; } = Color.White;

        /// <summary>
        /// Specifies the flash color at the time of generation.
        /// </summary>
        public Color Flash { get; } = Color.TransparentWhite;

        public TargetEffectAnimationElementInstance(TargetEffectAnimationElement targetEffectAnimationElement, Func<Camera> cameraCallback, AnimationInstance animationInstance) : base(cameraCallback, animationInstance)
        {
            this.ColorMask = targetEffectAnimationElement.ColorMask;
            this.Flash = targetEffectAnimationElement.Flash;
            // The instance keeps its own settable copy, so later edits to the definition do not
            // reach an instance already generated.
            this.IsScreen = targetEffectAnimationElement.IsScreen;
        }
    }
}

namespace BELTEZA.Game.Shared.Models.Animations
{
    /// <summary>
    /// Anchor point on the target where an animation is placed.
    /// </summary>
    public enum AnimationTargetLocation
    {
        /// <summary>
        /// Animation is placed at center of target.
        /// </summary>
        Center,

        /// <summary>
        /// Animation is placed at bottom of target.
        /// </summary>
        Bottom
    }
}

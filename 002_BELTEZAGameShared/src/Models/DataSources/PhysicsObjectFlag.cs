using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Physics flags that scripts can read. The Ignoring and Static flags describe how an object is
    /// configured, while Falling, Airborne, CollidingWithWall and Grounded describe its current
    /// state.
    /// </summary>
    public enum PhysicsObjectFlag
    {
        /// <summary>
        /// Gets whether object should ignore collision.
        /// </summary>
        [Description("Is Ignoring Collision?")]
        IsIgnoringCollision,

        /// <summary>
        /// Gets whether object should ignore gravity.
        /// </summary>
        [Description("Is Ignoring Gravity?")]
        IsIgnoringGravity,

        /// <summary>
        /// Gets whether object should clip through objects.
        /// </summary>
        [Description("Is Clipping?")]
        IsClipping,

        /// <summary>
        /// Gets whether object is subject to gravity.
        /// </summary>
        [Description("Is Falling?")]
        IsFalling,

        /// <summary>
        /// Gets whether object can move.
        /// </summary>
        [Description("Is Static?")]
        IsStatic,

        /// <summary>
        /// Gets whether object is subject to gravity.
        /// </summary>
        [Description("Is Airborne?")]
        IsAirborne,

        /// <summary>
        /// Gets whether object is colliding with a wall.
        /// </summary>
        [Description("Is Colliding With Wall?")]
        IsCollidingWithWall,

        /// <summary>
        /// Gets whether object is colliding with ground.
        /// </summary>
        [Description("Is Grounded?")]
        IsGrounded,
    }
}

/*
 * Enumerates the physics values a data source can select. Most come as separate X, Y and Z
 * members, each with a DescriptionAttribute label. Members take implicit integer values from
 * declaration order, starting at zero, so PositionX is 0 and PriorVirtualPositionZ is 33.
 * Inserting or reordering a member changes the number behind every member after it.
 */
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    public enum PhysicsObjectProperty
    {
        [Description("Position - X")]
        PositionX,

        [Description("Position - Y")]
        PositionY,

        [Description("Position - Z")]
        PositionZ,

        /// <summary>
        /// The Virtual members are labelled Unclamped in their descriptions, so the display text
        /// and the member names differ for these three.
        /// </summary>
        [Description("Unclamped Position - X")]
        VirtualPositionX,

        [Description("Unclamped Position - Y")]
        VirtualPositionY,

        [Description("Unclamped Position - Z")]
        VirtualPositionZ,

        [Description("Velocity - X")]
        VelocityX,

        [Description("Velocity - Y")]
        VelocityY,

        [Description("Velocity - Z")]
        VelocityZ,

        [Description("Applied Velocity - X")]
        AppliedVelocityX,

        [Description("Applied Velocity - Y")]
        AppliedVelocityY,

        [Description("Applied Velocity - Z")]
        AppliedVelocityZ,

        [Description("Speed - X")]
        SpeedX,

        [Description("Speed - Y")]
        SpeedY,

        [Description("Speed - Z")]
        SpeedZ,

        [Description("Size - X")]
        SizeX,

        [Description("Size - Y")]
        SizeY,

        [Description("Size - Z")]
        SizeZ,

        /// <summary>
        /// The bounding box values are listed as minimum then maximum for each axis, not as one X,
        /// Y, Z triple like the other groups.
        /// </summary>
        [Description("Bounding Box - Minimum X")]
        BoundingBoxMinimumX,

        [Description("Bounding Box - Maximum X")]
        BoundingBoxMaximumX,

        [Description("Bounding Box - Minimum Y")]
        BoundingBoxMinimumY,

        [Description("Bounding Box - Maximum Y")]
        BoundingBoxMaximumY,

        [Description("Bounding Box - Minimum Z")]
        BoundingBoxMinimumZ,

        [Description("Bounding Box - Maximum Z")]
        BoundingBoxMaximumZ,

        [Description("Intended Movement - X")]
        IntendedMovementX,

        [Description("Intended Movement - Y")]
        IntendedMovementY,

        [Description("Intended Movement - Z")]
        IntendedMovementZ,

        [Description("Gravity - X")]
        GravityX,

        [Description("Gravity - Y")]
        GravityY,

        [Description("Gravity - Z")]
        GravityZ,

        /// <summary>
        /// Direction is the only member with no axis part, and it takes value 30, between the
        /// Gravity and Prior groups.
        /// </summary>
        [Description("Direction")]
        Direction,

        /// <summary>
        /// Placed last, the Prior members take values 31 to 33 and shift no earlier member.
        /// </summary>
        [Description("Prior Unclamped Position - X")]
        PriorVirtualPositionX,

        [Description("Prior Unclamped Position - Y")]
        PriorVirtualPositionY,

        [Description("Prior Unclamped Position - Z")]
        PriorVirtualPositionZ
    }
}

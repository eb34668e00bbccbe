using BELTEZA.Game.Shared.Models.Scripts;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Represents a property of a camera.
    /// </summary>
    public enum CameraProperty
    {
        /// <summary>
        /// The camera's offset on the X axis.
        /// </summary>
        [Description("Offset X")]
        CameraOffsetX,

        /// <summary>
        /// The camera's offset on the Y axis.
        /// </summary>
        [Description("Offset Y")]
        CameraOffsetY,

        /// <summary>
        /// The camera's offset on the Z axis.
        /// </summary>
        [Description("Offset Z")]
        CameraOffsetZ,

        /// <summary>
        /// The camera's pitch (on the X axis) rotation in radians.
        /// </summary>
        [Description("Pitch (X Rotation) in Radians")]
        CameraPitchRadians,

        /// <summary>
        /// The camera's pitch (on the X axis) rotation in degrees.
        /// </summary>
        [Description("Pitch (X Rotation) in Degrees")]
        CameraPitchDegrees,

        /// <summary>
        /// The camera's yaw (on the Y axis) rotation in radians.
        /// </summary>
        [Description("Yaw (Y Rotation) in Radians")]
        CameraYawRadians,

        /// <summary>
        /// The camera's yaw (on the Y axis) rotation in degrees.
        /// </summary>
        [Description("Yaw (Y Rotation) in Degrees")]
        CameraYawDegrees,

        /// <summary>
        /// The camera's rotation (on the Z axis) rotation in radians.
        /// </summary>
        [Description("Roll (Z Rotation) in Radians")]
        CameraRollRadians,

        /// <summary>
        /// The camera's rotation (on the Z axis) rotation in degrees.
        /// </summary>
        [Description("Roll (Z Rotation) in Degrees")]
        CameraRollDegrees,

        /// <summary>
        /// The camera's distance.
        /// </summary>
        [Description("Distance")]
        CameraDistance,

        /// <summary>
        /// The camera's field of view in radians.
        /// </summary>
        [Description("Field of View (Radians)")]
        CameraFieldOfViewRadians,

        /// <summary>
        /// The camera's field of view in degrees.
        /// </summary>
        [Description("Field of View (Degrees)")]
        CameraFieldOfViewDegrees,

        /// <summary>
        /// The camera's scale.
        /// </summary>
        [Description("Scale")]
        CameraScale,

        /// <summary>
        /// The distance at which this camera can see.
        /// </summary>
        [Description("Render Distance")]
        CameraRenderDistance,
    }

    /// <summary>
    /// Represents a property of a camera.
    /// </summary>
    public enum CameraFlag
    {
        /// <summary>
        /// Whether or not the camera is orthographic.
        /// </summary>
        [Description("Is Orthographic View?")]
        CameraIsOrthographic,

        /// <summary>
        /// Whether or not the camera is perspective.
        /// </summary>
        [Description("Is Perspective View?")]
        CameraIsPerspective,

        /// <summary>
        /// Whether or not the camera is first-person.
        /// </summary>
        [Description("Is First-Person View?")]
        CameraIsFirstPerson,
    }
}

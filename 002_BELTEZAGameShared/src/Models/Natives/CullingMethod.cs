using System.ComponentModel;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Describes whether a surface is hidden depending on which side the camera is viewing it from.
    /// <para>See: https://en.wikipedia.org/wiki/Back-face_culling</para>
    /// </summary>
    public enum CullingMethod
    {
        /// <summary>
        ///  The surface is always rendered, no matter what side the camera is viewing it from.
        /// </summary>
        [Description("None")]
        None,

        /// <summary>
        /// The surface is only rendered when the camera is facing the front (not back) of the surface.
        /// </summary>
        [Description("Counter-Clockwise")]
        CounterClockwise,

        /// <summary>
        /// The surface is only rendered when the camera is facing the back (not front) of the surface.
        /// </summary>
        [Description("Clockwise")]
        Clockwise
    }
}

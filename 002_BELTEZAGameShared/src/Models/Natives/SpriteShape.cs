/*
 * Lists sprite shapes with display labels; the three flat members each name the plane they lie in.
 */
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Describes the shape of a MewSurface.
    /// </summary>
    public enum SpriteShape
    {
        /// <summary>
        /// Billboard is value 0, so it is the default of any unset SpriteShape field.
        /// </summary>
        [Description("Billboard")]
        Billboard,

        [Description("Flat - X Plane")]
        XPlane,

        [Description("Flat - Y Plane")]
        YPlane,

        [Description("Flat - Z Plane")]
        ZPlane,

        [Description("Cardinal Cross")]
        CardinalCross,

        [Description("Complex Cardinal Cross")]
        ComplexCardinalCross
    }
}

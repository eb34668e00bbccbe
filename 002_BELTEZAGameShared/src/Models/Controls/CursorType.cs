using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Cursor styles for list controls; each Description gives the display name, so renaming a
    /// member alone leaves that label unchanged.
    /// </summary>
    public enum CursorType
    {
        /// <summary>
        /// No cursor.
        /// </summary>
        [Description("None")]
        None,

        /// <summary>
        /// A mask (background effect to highlight a selection).
        /// </summary>
        [Description("Mask")]
        Mask,

        /// <summary>
        /// Matches left (points left).
        /// </summary>
        [Description("Pointer - Left")]
        PointerLeft,

        /// <summary>
        /// Matches right (points right).
        /// </summary>
        [Description("Pointer - Right")]
        PointerRight,

        /// <summary>
        /// Matches up (points up).
        /// </summary>
        [Description("Pointer - Top")]
        PointerTop,

        /// <summary>
        /// Matches down (points down).
        /// </summary>
        [Description("Pointer - Bottom")]
        PointerBottom
    }
}

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Describes how an element aligns along each axis in 3D space.
    /// </summary>
    public enum Alignment
    {
        /// <summary>
        /// Indicates that objects should be aligned to the start of the axis.
        /// </summary>
        Start,

        /// <summary>
        /// Indicates that objects should be aligned to the center of the axis.
        /// </summary>
        Middle,

        /// <summary>
        /// Indicates that objects should be aligned to the end of the axis.
        /// </summary>
        End
    }
}

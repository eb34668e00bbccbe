namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Axis along which a control lays out or moves its cursor or fill.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Specifies horizontal orientation.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Specifies vertical orientation.
        /// </summary>
        Vertical
    }
}

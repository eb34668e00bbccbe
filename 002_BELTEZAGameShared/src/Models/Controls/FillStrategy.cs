namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// How a gauge or slider fill image covers the filled share of its length.
    /// </summary>
    public enum FillStrategy
    {
        /// <summary>
        /// Repeats fill image to fit percentage of gauge.
        /// </summary>
        Repeat,

        /// <summary>
        /// Uses percentage and whole image as portion of gauge.
        /// </summary>
        Percentage,

        /// <summary>
        /// Stretches image to fill percentage of gauge.
        /// </summary>
        Stretch
    }
}

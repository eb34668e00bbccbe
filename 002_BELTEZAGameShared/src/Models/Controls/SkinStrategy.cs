namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// How a skin image is fitted to a target area; Component rebuilds it from pieces, while
    /// Stretch resizes a reference image.
    /// </summary>
    public enum SkinStrategy
    {
        /// <summary>
        /// Recomposes skin elements as pieces on per element basis.
        /// This is the faster method for placing a skin onto the background.
        /// </summary>
        Component,

        /// <summary>
        /// Recomposes (resized and rebuilds) skin to fit available space using reference image.
        /// </summary>
        Stretch
    }
}

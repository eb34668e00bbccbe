using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Three resolutions that script code can read: the game resolution, the emulated viewport
    /// resolution with its X and Y placement, and the active screen resolution. Check which one a
    /// calculation needs, since they differ when the viewport is enabled.
    /// </summary>
    public enum GraphicsProperty
    {
        /// <summary>
        /// Gets the resolution (width).
        /// </summary>
        [Description("Game Resolution - Width")]
        ResolutionWidth,

        /// <summary>
        /// Gets the resolution (height).
        /// </summary>
        [Description("Game Resolution - Height")]
        ResolutionHeight,

        /// <summary>
        /// Gets the viewport resolution (width) as recommended by old games being emulated.
        /// </summary>
        [Description("Game Viewport Resolution - Width")]
        ViewportResolutionWidth,

        /// <summary>
        /// Gets the viewport resolution (height) as recommended by old games being emulated.
        /// </summary>
        [Description("Game Viewport Resolution - Height")]
        ViewportResolutionHeight,

        /// <summary>
        /// Gets the viewport resolution (x) and ratio used to scale to viewport position.
        /// </summary>
        [Description("Game Viewport Resolution - X")]
        ViewportResolutionX,

        /// <summary>
        /// Gets the viewport resolution (y) and ratio used to scale to viewport position.
        /// </summary>
        [Description("Game Viewport Resolution - Y")]
        ViewportResolutionY,

        /// <summary>
        /// Gets the screen resolution (width).
        /// </summary>
        [Description("Active Screen Resolution - Width")]
        ScreenResolutionWidth,

        /// <summary>
        /// Gets the screen resolution (height).
        /// </summary>
        [Description("Active Screen Resolution - Height")]
        ScreenResolutionHeight,
    }
}

using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Display mode flags. IsViewportResolutionEnabled switches on the viewport sizes from
    /// GraphicsProperty during rendering.
    /// </summary>
    public enum GraphicsFlag
    {
        /// <summary>
        /// Gets whether game is in fullscreen mode
        /// </summary>
        [Description("Is Fullscreen")]
        IsFullscreen,

        /// <summary>
        /// <para>Gets whether viewport recognized resolution should be applied during rendering.</para>
        /// <para>For emulation of old games during widescreen gameplay, not recommended for modern games.</para>
        /// </summary>
        [Description("Is Viewport Resolution Enabled")]
        IsViewportResolutionEnabled,
    }
}

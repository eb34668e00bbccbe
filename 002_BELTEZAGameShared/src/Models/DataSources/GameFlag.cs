using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Build configuration flags visible to scripts.
    /// </summary>
    public enum GameFlag
    {
        /// <summary>
        /// Gets whether game is compiled for debugging.
        /// </summary>
        [Description("Is Debugging")]
        IsDebugging,

        /// <summary>
        /// Gets whether game is compiled for release.
        /// </summary>
        [Description("Is Release")]
        IsRelease
    }
}

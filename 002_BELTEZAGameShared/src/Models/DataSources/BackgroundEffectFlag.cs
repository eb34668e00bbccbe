using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Boolean values scripts can read about the background effect track; the Description is the
    /// label shown for each one.
    /// </summary>
    public enum BackgroundEffectFlag
    {
        /// <summary>
        /// Gets whether track is fading (in).
        /// </summary>
        [Description("Is Fading?")]
        IsFading,

        /// <summary>
        /// Gets whether track is looping.
        /// </summary>
        [Description("Is Looping?")]
        IsLooping,
    }
}

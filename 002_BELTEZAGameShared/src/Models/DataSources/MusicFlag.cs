using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Playback state flags for the music track. IsPaused, IsPlaying and IsStopped mirror the
    /// matching IAudibleInstance states.
    /// </summary>
    public enum MusicFlag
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

        /// <summary>
        /// Gets whether track is paused.
        /// </summary>
        [Description("Is Paused?")]
        IsPaused,

        /// <summary>
        /// Gets whether track is playing.
        /// </summary>
        [Description("Is Playing?")]
        IsPlaying,

        /// <summary>
        /// Gets whether track is stopped.
        /// </summary>
        [Description("Is Stopped?")]
        IsStopped
    }
}

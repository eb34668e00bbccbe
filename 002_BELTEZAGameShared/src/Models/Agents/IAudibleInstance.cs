using System;

namespace BELTEZA.Game.Shared.Models.Agents
{
    /// <summary>
    /// Enables/provides ability to play audible instances over an output device (stream).
    /// </summary>
    public interface IAudibleInstance : IUniqueID, IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets duration of loaded stream.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Gets whether instances is fading in or out.
        /// </summary>
        bool IsFading { get; }

        /// <summary>
        /// Gets whether stream has been loaded.
        /// </summary>
        bool IsLoaded { get; }

        /// <summary>
        /// Gets or sets whether instance should loop.
        /// </summary>
        bool IsLooping { get; set; }

        /// <summary>
        /// Gets whether instance is in paused state.
        /// </summary>
        bool IsPaused { get; }

        /// <summary>
        /// Gets whether instance is in playing state.
        /// </summary>
        bool IsPlaying { get; }

        /// <summary>
        /// Gets whether instance is in stopped state.
        /// </summary>
        bool IsStopped { get; }

        /// <summary>
        /// Gets or sets loop length of loaded stream.
        /// </summary>
        TimeSpan LoopLength { get; set; }

        /// <summary>
        /// Gets or sets loop start position.
        /// </summary>
        TimeSpan LoopStart { get; set; }

        /// <summary>
        /// <para>Gets or sets master audio level, ranges from 0.0f to 1.0f.</para>
        /// </summary>
        float MasterVolume { get; set; }

        /// <summary>
        /// Gets file name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// <para>Gets or sets pan audio levels, ranges from -1.0f to 1.0f.</para>
        /// <para>Value of -1.0f indicates hard left pan (100.0% left), Value of 0.0f indicates center pan (100.0% balance), and Value of 1.0f indicates hard right pan (100.0% right).</para>
        /// </summary>
        float Pan { get; set; }

        /// <summary>
        /// <para>Gets or sets pitch audio level, ranges from 0.25f to 4.0f.</para>
        /// </summary>
        float Pitch { get; set; }

        /// <summary>
        /// Gets or sets playback position.
        /// </summary>
        TimeSpan Position { get; set; }

        /// <summary>
        /// <para>Gets or sets audio level, ranges from 0.0f to 1.0f.</para>
        /// </summary>
        float Volume { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Pauses playback of current stream.
        /// </summary>
        void Pause();

        /// <summary>
        /// <para>Starts playback of current stream.</para>
        /// </summary>
        /// <param name="fadeIn">Span to wait when fading in.</param>
        /// <param name="volume">Audio level, ranges from 0.0f to 1.0f.</param>
        void Play(TimeSpan fadeIn = default, float volume = 1.0f);

        /// <summary>
        /// Resumes playback of current stream.
        /// </summary>
        void Resume();

        /// <summary>
        /// Stops playback of current stream.
        /// </summary>
        /// <param name="fadeOut">Span to wait when fading out.</param>
        void Stop(TimeSpan fadeOut = default);

        #endregion Methods
    }
}

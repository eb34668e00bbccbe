using Adletec.Sonic;

using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

using System;

namespace BELTEZA.Game.Shared.Agents
{
    /// <summary>
    /// <para>Manages interactions regarding video streams to buffers and visual management within a 2D space.</para>
    /// </summary>
    public interface IVideoAgent : IDisposable
    {
        #region Properties

        /// <summary>
        /// <para>Gets whether any video players are running.</para>
        /// </summary>
        bool IsRunning { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Adjusts video properties for matching video key.</para>
        /// </summary>
        /// <param name="videoID">Identifier for video player (slot).</param>
        /// <param name="isFullscreen">Whether video should be rendered as fullscreen or windowed mode.</param>
        /// <param name="screenRectangle">Render area for video.</param>
        /// <param name="colorMask">Color filter to apply to video; if null also used to reset emission color.</param>
        /// <param name="hueShift">Hue shift filter to apply to video.</param>
        /// <param name="opacity">Opaqueness value to apply to video, ranges from 0.0f to 1.0f.</param>
        /// <param name="volume">Volume value to apply to video, ranges from 0.0f to 1.0f.</param>
        /// <param name="rotation">Rotation value to apply to video given its center, measured in radians.</param>
        /// <param name="isLooping">Whether video should repeat its playback.</param>
        void Adjust(int videoID, bool? isFullscreen = null, Rectangle2D? screenRectangle = null, Color? colorMask = null, float? hueShift = null, float? opacity = null, float? volume = null, float? rotation = null, bool? isLooping = null);

        /// <summary>
        /// <para>Gets playback details for video player.</para>
        /// </summary>
        /// <param name="videoID">Identifier for video player (slot).</param>
        /// <returns>Playback details.</returns>
        VideoPlaybackDetails GetPlaybackDetails(int videoID);

        /// <summary>
        /// <para>Checks if video player is available/free.</para>
        /// </summary>
        /// <param name="videoID">Identifier for video player (slot).</param>
        /// <returns>Whether video player is ready for use.</returns>
        bool IsUsed(int videoID);

        /// <summary>
        /// <para>Pauses playback of video.</para>
        /// </summary>
        /// <param name="videoID">Identifier for video player (slot).</param>
        void Pause(int? videoID = null);

        /// <summary>
        /// <para>Plays (a new) video.</para>
        /// <para>Video stream must be decoded beforehand.</para>
        /// </summary>
        /// <param name="videoID">Identifier for video player (a new slot).</param>
        /// <param name="video">Entire content of parsed media file.</param>
        /// <param name="isFullscreen">Whether video should be rendered as fullscreen or windowed mode.</param>
        /// <param name="screenRectangle">Render area for video.</param>
        /// <param name="colorMask">Color filter to apply to video.</param>
        /// <param name="hueShift">Hue shift filter to apply to video.</param>
        /// <param name="opacity">Opaqueness value to apply to video, ranges from 0.0f to 1.0f.</param>
        /// <param name="volume">Volume value to apply to video, ranges from 0.0f to 1.0f.</param>
        /// <param name="rotation">Rotation value to apply to video given its center, measured in radians.</param>
        /// <param name="isLooping">Whether video should repeat its playback.</param>
        void Play(int videoID, VideoResource video, bool isFullscreen = true, Rectangle2D? screenRectangle = null, Color? colorMask = null, float hueShift = 0.0f, float opacity = 1.0f, float volume = 1.0f, float rotation = 0.0f, bool isLooping = false);

        /// <summary>
        /// <para>Renders video across active slots.</para>
        /// </summary>
        void Render();

        /// <summary>
        /// <para>Resumes playback of video.</para>
        /// </summary>
        /// <param name="videoID">Identifier for video player (slot).</param>
        void Resume(int? videoID = null);

        /// <summary>
        /// <para>Stops playback of video.</para>
        /// </summary>
        /// <param name="videoID">Identifier for video player (slot).</param>
        void Stop(int? videoID = null);
        #endregion Methods
    }
}

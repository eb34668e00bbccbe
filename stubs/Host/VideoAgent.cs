// Stand-in for the host program's video player. Headless: nothing is shown. It keeps each video
// slot's playback details and whether it is paused; it decodes no video and so knows no lengths: a
// video plays until it is stopped, and full screen and looping change nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A headless video agent that keeps the playback details of each video slot.
	/// </summary>
	public class VideoAgent : IVideoAgent
	{
		#region Fields

		private readonly Dictionary<int, VideoPlaybackDetails> details = new Dictionary<int, VideoPlaybackDetails>();

		private readonly HashSet<int> pausedVideos = new HashSet<int>();

		#endregion

		#region Properties

		/// <summary>
		/// Gets whether any video is playing and not paused.
		/// </summary>
		public bool IsRunning => details.Keys.Any(videoID => !pausedVideos.Contains(videoID));

		#endregion

		#region Methods

		/// <summary>
		/// Changes the given settings of a video's playback details; those passed as <c>null</c> are kept.
		/// </summary>
		public void Adjust(int videoID, bool? isFullscreen = null, Rectangle2D? screenRectangle = null, Color? colorMask = null, float? hueShift = null, float? opacity = null, float? volume = null, float? rotation = null, bool? isLooping = null)
		{
			if (!details.TryGetValue(videoID, out VideoPlaybackDetails video))
			{
				return;
			}

			video.ScreenRectangle = screenRectangle ?? video.ScreenRectangle;
			video.ColorMask = colorMask ?? video.ColorMask;
			video.HueShift = hueShift ?? video.HueShift;
			video.Opacity = opacity ?? video.Opacity;
			video.Volume = volume ?? video.Volume;
			video.Rotation = rotation ?? video.Rotation;
		}

		/// <summary>
		/// Stops every video.
		/// </summary>
		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// Gets a video's playback details.
		/// </summary>
		/// <returns>The details, or <c>null</c> when the slot is not used.</returns>
		public VideoPlaybackDetails GetPlaybackDetails(int videoID) => details.GetValueOrDefault(videoID);

		/// <summary>
		/// Gets whether a video plays in the slot.
		/// </summary>
		public bool IsUsed(int videoID) => details.ContainsKey(videoID);

		/// <summary>
		/// Pauses a video, or every video when <paramref name="videoID"/> is <c>null</c>.
		/// </summary>
		public void Pause(int? videoID = null)
		{
			foreach (int id in Select(videoID))
			{
				pausedVideos.Add(id);
			}
		}

		/// <summary>
		/// Plays a video in a slot, in place of any video there; without a color mask it is unfiltered
		/// (white).
		/// </summary>
		public void Play(int videoID, VideoResource video, bool isFullscreen = true, Rectangle2D? screenRectangle = null, Color? colorMask = null, float hueShift = 0f, float opacity = 1f, float volume = 1f, float rotation = 0f, bool isLooping = false)
		{
			details[videoID] = new VideoPlaybackDetails
			{
				ScreenRectangle = screenRectangle,
				ColorMask = colorMask ?? Color.White,
				HueShift = hueShift,
				Opacity = opacity,
				Volume = volume,
				Rotation = rotation
			};
			pausedVideos.Remove(videoID);
		}

		/// <inheritdoc/>
		public void Render() { }

		/// <summary>
		/// Resumes a video, or every video when <paramref name="videoID"/> is <c>null</c>.
		/// </summary>
		public void Resume(int? videoID = null)
		{
			foreach (int id in Select(videoID))
			{
				pausedVideos.Remove(id);
			}
		}

		/// <summary>
		/// Stops a video and frees its slot, or every video when <paramref name="videoID"/> is
		/// <c>null</c>.
		/// </summary>
		public void Stop(int? videoID = null)
		{
			foreach (int id in Select(videoID))
			{
				details.Remove(id);
				pausedVideos.Remove(id);
			}
		}

		/// <summary>
		/// Gets the used slots that <paramref name="videoID"/> names: that one, or all when it is
		/// <c>null</c>.
		/// </summary>
		private List<int> Select(int? videoID)
		{
			return details.Keys.Where(id => videoID == null || id == videoID).ToList();
		}

		#endregion
	}
}

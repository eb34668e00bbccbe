// Stand-in for one playing stream of the host program's audio device (a music track or a sound
// effect). Headless: nothing is heard; it keeps the stream's state and runs on game time
// (TimingAgent.TotalTime), so positions advance and fades complete as the game's frames pass.
// It decodes no audio and so knows no lengths: Duration is zero and a stream plays until it is
// stopped, unless a loop length is given.
using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// One playing stream: its name, playback state, position, volume and fade.
	/// </summary>
	public class AudibleInstance : IAudibleInstance
	{
		#region Fields

		private TimeSpan fadeLength;

		private TimeSpan fadeStart;

		private float fadeFrom;

		private float fadeTo;

		private bool isPaused;

		private bool isPlaying;

		private bool isStoppingAfterFade;

		private TimeSpan pausedPosition;

		private TimeSpan startTime;

		private float volume = 1f;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a stopped stream.
		/// </summary>
		/// <param name="name">The name of the audio resource.</param>
		/// <param name="isLooping">Whether it loops.</param>
		/// <param name="loopStart">Where the loop starts.</param>
		/// <param name="loopLength">The loop's length; zero loops the whole stream.</param>
		/// <param name="pitch">The pitch.</param>
		/// <param name="pan">The stereo pan.</param>
		public AudibleInstance(string name, bool isLooping, TimeSpan loopStart, TimeSpan loopLength, float pitch, float pan)
		{
			Name = name;
			IsLooping = isLooping;
			LoopStart = loopStart;
			LoopLength = loopLength;
			Pitch = pitch;
			Pan = pan;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the length of the stream; zero, as no audio is decoded.
		/// </summary>
		public TimeSpan Duration => TimeSpan.Zero;

		/// <summary>
		/// Gets whether a fade in or out is under way.
		/// </summary>
		public bool IsFading
		{
			get
			{
				Settle();
				return isPlaying && !isPaused && Now < fadeStart + fadeLength;
			}
		}

		/// <summary>
		/// Gets whether the stream is loaded; always, as nothing needs decoding.
		/// </summary>
		public bool IsLoaded => true;

		/// <summary>
		/// Gets or sets whether the stream loops.
		/// </summary>
		public bool IsLooping { get; set; }

		/// <summary>
		/// Gets whether the stream is paused.
		/// </summary>
		public bool IsPaused
		{
			get
			{
				Settle();
				return isPlaying && isPaused;
			}
		}

		/// <summary>
		/// Gets whether the stream is playing (paused or not).
		/// </summary>
		public bool IsPlaying
		{
			get
			{
				Settle();
				return isPlaying;
			}
		}

		/// <summary>
		/// Gets whether the stream is stopped.
		/// </summary>
		public bool IsStopped => !IsPlaying;

		/// <summary>
		/// Gets or sets the loop's length; zero loops the whole stream.
		/// </summary>
		public TimeSpan LoopLength { get; set; }

		/// <summary>
		/// Gets or sets where the loop starts.
		/// </summary>
		public TimeSpan LoopStart { get; set; }

		/// <summary>
		/// Gets or sets the master level the stream is heard at, from 0 to 1.
		/// </summary>
		public float MasterVolume { get; set; } = 1f;

		/// <summary>
		/// Gets the name of the audio resource.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Gets or sets the stereo pan, from -1 to 1.
		/// </summary>
		public float Pan { get; set; }

		/// <summary>
		/// Gets or sets the pitch.
		/// </summary>
		public float Pitch { get; set; }

		/// <summary>
		/// Gets or sets the playback position; past the end of the loop it wraps to the loop's start.
		/// </summary>
		public TimeSpan Position
		{
			get
			{
				Settle();
				TimeSpan position = isPlaying && !isPaused ? Now - startTime : pausedPosition;
				TimeSpan loopEnd = LoopLength > TimeSpan.Zero ? LoopStart + LoopLength : Duration;
				if (IsLooping && loopEnd > LoopStart && position >= loopEnd)
				{
					position = LoopStart + TimeSpan.FromTicks((position - LoopStart).Ticks % (loopEnd - LoopStart).Ticks);
				}

				return position;
			}
			set
			{
				pausedPosition = value;
				startTime = Now - value;
			}
		}

		/// <summary>
		/// Gets or sets the stream's own level, from 0 to 1; setting it ends a fade.
		/// </summary>
		public float Volume
		{
			get
			{
				Settle();
				if (isPlaying && fadeLength > TimeSpan.Zero && Now < fadeStart + fadeLength)
				{
					float amount = (float)((Now - fadeStart).TotalMilliseconds / fadeLength.TotalMilliseconds);
					return fadeFrom + ((fadeTo - fadeFrom) * amount);
				}

				return volume;
			}
			set
			{
				volume = value;
				fadeLength = TimeSpan.Zero;
				isStoppingAfterFade = false;
			}
		}

		/// <summary>
		/// Gets or sets the unique ID.
		/// </summary>
		public Guid UniqueID { get; set; } = Guid.NewGuid();

		/// <summary>
		/// Gets the game time the stream runs on.
		/// </summary>
		private static TimeSpan Now => TimingAgent.TotalTime;

		#endregion

		#region Methods

		/// <summary>
		/// Stops the stream at once.
		/// </summary>
		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// Pauses the stream, keeping its position.
		/// </summary>
		public void Pause()
		{
			if (IsPlaying && !isPaused)
			{
				pausedPosition = Now - startTime;
				isPaused = true;
			}
		}

		/// <summary>
		/// Starts the stream from its position, fading in from silence over <paramref name="fadeIn"/>.
		/// </summary>
		/// <param name="fadeIn">The length of the fade-in.</param>
		/// <param name="volume">The level to reach.</param>
		public void Play(TimeSpan fadeIn = default, float volume = 1f)
		{
			startTime = Now - pausedPosition;
			isPlaying = true;
			isPaused = false;
			Fade(0f, volume, fadeIn, false);
		}

		/// <summary>
		/// Resumes a paused stream from where it was paused.
		/// </summary>
		public void Resume()
		{
			if (IsPlaying && isPaused)
			{
				startTime = Now - pausedPosition;
				isPaused = false;
			}
		}

		/// <summary>
		/// Stops the stream, at once or after fading out over <paramref name="fadeOut"/>.
		/// </summary>
		/// <param name="fadeOut">The length of the fade-out.</param>
		public void Stop(TimeSpan fadeOut = default)
		{
			if (fadeOut > TimeSpan.Zero && IsPlaying && !isPaused)
			{
				Fade(Volume, 0f, fadeOut, true);
			}
			else
			{
				Halt();
			}
		}

		/// <summary>
		/// Starts a fade from <paramref name="from"/> to <paramref name="to"/>; a zero length sets
		/// the level at once.
		/// </summary>
		private void Fade(float from, float to, TimeSpan length, bool stopsAfterFade)
		{
			volume = to;
			fadeFrom = from;
			fadeTo = to;
			fadeStart = Now;
			fadeLength = length;
			isStoppingAfterFade = stopsAfterFade && length > TimeSpan.Zero;
		}

		/// <summary>
		/// Ends the stream once the fade-out it was stopped with has run its course.
		/// </summary>
		private void Settle()
		{
			if (isStoppingAfterFade && Now >= fadeStart + fadeLength)
			{
				Halt();
			}
		}

		/// <summary>
		/// Stops the stream and rewinds it, so that playing it again starts from the beginning.
		/// </summary>
		private void Halt()
		{
			isStoppingAfterFade = false;
			isPlaying = false;
			isPaused = false;
			pausedPosition = TimeSpan.Zero;
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// An audio agent.
	/// </summary>
	public interface IAudioAgent : IDisposable
	{
		/// <summary>
		/// Occurs when audio is played.
		/// </summary>
		public event EventHandler<IAudibleInstance> AudioPlayed;

		/// <summary>
		/// Retrieves the list of all background effects playing.
		/// </summary>
		IReadOnlyList<IAudibleInstance> BackgroundEffects { get; }

		/// <summary>
		/// The arcade buzzer that is used in the reference '80s-'90s style of software.
		/// </summary>
		SoundEffectResource BuzzerSound { get; }

		/// <summary>
		/// The Cancel Sound.
		/// </summary>
		SoundEffectResource CancelSound { get; }

		/// <summary>
		/// The Confirm Sound.
		/// </summary>
		SoundEffectResource ConfirmSound { get; }

		/// <summary>
		/// The Cursor Sound.
		/// </summary>
		SoundEffectResource CursorSound { get; }

		/// <summary>
		/// A test of fading music.
		/// </summary>
		bool IsMusicFading { get; }

		/// <summary>
		/// A test of looping music.
		/// </summary>
		bool IsMusicLooping { get; }

		/// <summary>
		/// A test of paused music.
		/// </summary>
		bool IsMusicPaused { get; }

		/// <summary>
		/// A test of playing music.
		/// </summary>
		bool IsMusicPlaying { get; }

		/// <summary>
		/// A test of stopped music.
		/// </summary>
		bool IsMusicStopped { get; }

		/// <summary>
		/// Gets the master background music volume before attenuation.
		/// </summary>
		float MasterMusicVolume { get; set; }

		/// <summary>
		/// Gets the master sound effects volume before attenuation.
		/// </summary>
		float MasterSoundEffectVolume { get; set; }

		/// <summary>
		/// The in-game menu navigated and opened Sound Effect.
		/// </summary>
		SoundEffectResource MenuSound { get; }

		/// <summary>
		/// The currently playing music.
		/// </summary>
		MusicResource Music { get; }

		/// <summary>
		/// The total length of the current musical playback.
		/// </summary>
		TimeSpan MusicLength { get; }

		/// <summary>
		/// The name of the currently playing music track.
		/// </summary>
		string MusicName { get; }

		/// <summary>
		/// The stereo pan of the currently playing music.
		/// </summary>
		float MusicPan { get; }

		/// <summary>
		/// The pitch of the currently playing music.
		/// </summary>
		float MusicPitch { get; }

		/// <summary>
		/// The timespan within the bounds of the current playback for the song.
		/// </summary>
		TimeSpan MusicPosition { get; }

		/// <summary>
		/// A snapshot of the music being played.
		/// </summary>
		Music MusicSnapshot { get; }

		/// <summary>
		/// The perceived volume of the current, playing background music.
		/// </summary>
		float MusicVolume { get; }

		/// <summary>
		/// Measures the runtime of a music resource.
		/// </summary>
		/// <param name="musicResource">The music resource to test.</param>
		/// <returns>The span from 0:00 (zero minutes, zero seconds) to the time required for the resource to finish.</returns>
		TimeSpan MeasureDuration(MusicResource musicResource);

		/// <summary>
		/// Measures the runtime of a sound effect resource.
		/// </summary>
		/// <param name="soundEffectResource">The sound effect resource to test.</param>
		/// <returns>The span from 0:00 (zero minutes, zero seconds) to the time required for the resource to finish.</returns>
		TimeSpan MeasureDuration(SoundEffectResource soundEffectResource);

		/// <summary>
		/// Pauses the music.
		/// </summary>
		void Pause();

		/// <summary>
		/// Plays music.
		/// </summary>
		/// <param name="music">The music to play.</param>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance Play(Music music);

		/// <summary>
		/// Plays a sound effect once.
		/// </summary>
		/// <param name="soundEffectResource">The sound effect to play once.</param>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance Play(SoundEffectResource soundEffectResource);

		/// <summary>
		/// Plays a sound effect with the specified modulations and properties.
		/// </summary>
		/// <param name="soundEffectResource">The sound effect resource to play once.</param>
		/// <param name="volume">The volume of the sound effect.</param>
		/// <param name="pitch">The pitch of the sound effect.</param>
		/// <param name="pan">The stereo pan of the sound effect.</param>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance Play(SoundEffectResource soundEffectResource, float volume, float pitch, float pan);

		/// <summary>
		/// Plays a background sound effect with the specified modulations and properties.
		/// </summary>
		/// <param name="soundEffectResource">The sound effect resource to play once.</param>
		/// <param name="fadeIn">The fade-in timespan of the background effect.</param>
		/// <param name="offset">The starting position of the background effect.</param>
		/// <param name="volume">The volume of the background effect.</param>
		/// <param name="pitch">The pitch of the background effect.</param>
		/// <param name="pan">The stereo pan of the background effect.</param>
		/// <param name="loopLength">The length that the background effect uses to determine where to end, should <c><paramref name="isLooping"/> == true</c>.</param>
		/// <param name="loopStart">The timespan where the background effect begins it loop calculations, should <c><paramref name="isLooping"/> == true</c>.</param>
		/// <param name="isLooping">A test of looping.</param>
		/// <returns>A sound instance interface representing the playing background effect.</returns>
		IAudibleInstance PlayBackgroundEffect(SoundEffectResource soundEffectResource, TimeSpan fadeIn = default, TimeSpan offset = default, float volume = 1f, float pitch = 0f, float pan = 0f, TimeSpan? loopLength = default, TimeSpan? loopStart = default, bool isLooping = true);

		/// <summary>
		/// Plays the <see cref="BuzzerSound"/> with default properties.
		/// </summary>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance PlayBuzzer();

		/// <summary>
		/// Plays the <see cref="CancelSound"/> with default properties.
		/// </summary>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance PlayCancel();

		/// <summary>
		/// Plays the <see cref="ConfirmSound"/> with default properties.
		/// </summary>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance PlayConfirm();

		/// <summary>
		/// Plays the <see cref="CursorSound"/> with default properties.
		/// </summary>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance PlayCursor();

		/// <summary>
		/// Plays the <see cref="MenuSound"/> with default properties.
		/// </summary>
		/// <returns>A sound instance interface representing the playing sound effect.</returns>
		IAudibleInstance PlayMenu();

		/// <summary>
		/// Resumes the music.
		/// </summary>
		void Resume();

		/// <summary>
		/// Stops the music, optionally with a fade-out.
		/// </summary>
		/// <param name="fadeOut">An optional fade-out time.</param>
		void Stop(TimeSpan fadeOut = default);

		/// <summary>
		/// Stops any background effect playing.
		/// </summary>
		/// <param name="uniqueID">A background effect filter.</param>
		void StopBackgroundEffect(Guid uniqueID);

		/// <summary>
		/// Stops any background effect playing.
		/// </summary>
		void StopBackgroundEffects();
	}
}

// Stand-in for the host program's audio device. Headless: nothing is heard. It keeps what is
// playing (the music and its settings, the background effects, the master volumes) and writes
// "music: NAME" and "sound: NAME" to standard output when asked to play, so a run shows what would
// be heard. Streams run on game time (see AudibleInstance), so fades end on their own.
using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A headless audio agent that keeps the playing state and names what it plays.
	/// </summary>
	public class AudioAgent : IAudioAgent
	{
		#region Fields

		private readonly List<IAudibleInstance> backgroundEffects = new List<IAudibleInstance>();

		private SoundEffectResource buzzerSound;

		private SoundEffectResource confirmSound;

		private SoundEffectResource cursorSound;

		private float masterMusicVolume = 1f;

		private float masterSoundEffectVolume = 1f;

		private SoundEffectResource menuSound;

		private AudibleInstance music;

		private MusicResource musicResource;

		#endregion

		#region Events

		/// <summary>
		/// Occurs when audio is played; nothing listens to it.
		/// </summary>
		public event EventHandler<IAudibleInstance> AudioPlayed
		{
			add { }
			remove { }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the background effects playing.
		/// </summary>
		public IReadOnlyList<IAudibleInstance> BackgroundEffects => backgroundEffects;

		/// <summary>
		/// Gets the buzzer sound: the host's own sound named "Buzzer".
		/// </summary>
		public SoundEffectResource BuzzerSound => buzzerSound ??= new SoundEffectResource(new Sound { Name = "Buzzer" });

		/// <summary>
		/// Gets the cancel sound; not used.
		/// </summary>
		public SoundEffectResource CancelSound => null;

		/// <summary>
		/// Gets the confirm sound: the host's own sound named "Confirm".
		/// </summary>
		public SoundEffectResource ConfirmSound => confirmSound ??= new SoundEffectResource(new Sound { Name = "Confirm" });

		/// <summary>
		/// Gets the cursor sound: the host's own sound named "Cursor".
		/// </summary>
		public SoundEffectResource CursorSound => cursorSound ??= new SoundEffectResource(new Sound { Name = "Cursor" });

		/// <summary>
		/// Gets whether the music is fading in or out.
		/// </summary>
		public bool IsMusicFading => CurrentMusic?.IsFading == true;

		/// <summary>
		/// Gets whether the music loops.
		/// </summary>
		public bool IsMusicLooping => CurrentMusic?.IsLooping == true;

		/// <summary>
		/// Gets whether the music is paused.
		/// </summary>
		public bool IsMusicPaused => CurrentMusic?.IsPaused == true;

		/// <summary>
		/// Gets whether music is playing.
		/// </summary>
		public bool IsMusicPlaying => CurrentMusic?.IsPlaying == true;

		/// <summary>
		/// Gets whether no music is playing.
		/// </summary>
		public bool IsMusicStopped => CurrentMusic == null;

		/// <summary>
		/// Gets or sets the master music volume, which the music is heard at.
		/// </summary>
		public float MasterMusicVolume
		{
			get => masterMusicVolume;
			set
			{
				masterMusicVolume = value;
				if (music != null)
				{
					music.MasterVolume = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the master sound effect volume, which sound effects are heard at.
		/// </summary>
		public float MasterSoundEffectVolume
		{
			get => masterSoundEffectVolume;
			set
			{
				masterSoundEffectVolume = value;
				foreach (IAudibleInstance backgroundEffect in backgroundEffects)
				{
					backgroundEffect.MasterVolume = value;
				}
			}
		}

		/// <summary>
		/// Gets the menu sound: the host's own sound named "Menu".
		/// </summary>
		public SoundEffectResource MenuSound => menuSound ??= new SoundEffectResource(new Sound { Name = "Menu" });

		/// <summary>
		/// Gets the resource of the music playing, or <c>null</c> when none is.
		/// </summary>
		public MusicResource Music => CurrentMusic == null ? null : musicResource;

		/// <summary>
		/// Gets the length of the music.
		/// </summary>
		public TimeSpan MusicLength => CurrentMusic?.Duration ?? TimeSpan.Zero;

		/// <summary>
		/// Gets the name of the music, or <c>null</c> when none is playing.
		/// </summary>
		public string MusicName => CurrentMusic?.Name;

		/// <summary>
		/// Gets the stereo pan of the music.
		/// </summary>
		public float MusicPan => CurrentMusic?.Pan ?? 0f;

		/// <summary>
		/// Gets the pitch of the music.
		/// </summary>
		public float MusicPitch => CurrentMusic?.Pitch ?? 0f;

		/// <summary>
		/// Gets the playback position of the music.
		/// </summary>
		public TimeSpan MusicPosition => CurrentMusic?.Position ?? TimeSpan.Zero;

		/// <summary>
		/// Gets the music playing as it is now, so that playing the snapshot resumes it; <c>null</c>
		/// when none is playing.
		/// </summary>
		public Music MusicSnapshot => CurrentMusic == null ? null : new Music
		{
			Name = music.Name,
			IsLooping = music.IsLooping,
			LoopLength = music.LoopLength,
			LoopStart = music.LoopStart,
			Pan = music.Pan,
			Pitch = music.Pitch,
			Position = music.Position,
			Volume = music.Volume
		};

		/// <summary>
		/// Gets the level the music is heard at: its own volume times the master music volume.
		/// </summary>
		public float MusicVolume => (CurrentMusic?.Volume ?? 0f) * MasterMusicVolume;

		/// <summary>
		/// Gets the music stream, releasing it once it has stopped (a fade-out ends it later).
		/// </summary>
		private AudibleInstance CurrentMusic
		{
			get
			{
				if (music != null && music.IsStopped)
				{
					musicResource?.Dispose();
					musicResource = null;
					music = null;
				}

				return music;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Stops everything.
		/// </summary>
		public void Dispose()
		{
			StopBackgroundEffects();
			music?.Stop();
			musicResource?.Dispose();
			musicResource = null;
			music = null;
		}

		/// <inheritdoc/>
		public TimeSpan MeasureDuration(MusicResource musicResource) => TimeSpan.Zero;

		/// <inheritdoc/>
		public TimeSpan MeasureDuration(SoundEffectResource soundEffectResource) => TimeSpan.Zero;

		/// <inheritdoc/>
		public void Pause() { }

		/// <summary>
		/// Plays music in place of the music playing, with its fade-in, position, loop and levels,
		/// and writes "music: NAME". Music without a name plays nothing.
		/// </summary>
		/// <param name="music">The music to play.</param>
		/// <returns>The music's stream.</returns>
		public IAudibleInstance Play(Music music)
		{
			AudibleInstance instance = new AudibleInstance(music.Name, music.IsLooping, music.LoopStart ?? TimeSpan.Zero, music.LoopLength ?? TimeSpan.Zero, music.Pitch, music.Pan)
			{
				MasterVolume = MasterMusicVolume,
				Position = music.Position
			};

			if (string.IsNullOrEmpty(music.Name))
			{
				return instance;
			}

			this.music?.Stop();
			musicResource?.Dispose();

			Console.WriteLine($"music: {music.Name}");
			musicResource = new MusicResource(music);
			this.music = instance;
			instance.Play(music.FadeIn, music.Volume);
			return instance;
		}

		/// <summary>
		/// Plays a sound effect once with its own levels (full volume, no pitch or pan when unset).
		/// </summary>
		/// <param name="soundEffectResource">The sound effect.</param>
		/// <returns>The sound effect's stream.</returns>
		public IAudibleInstance Play(SoundEffectResource soundEffectResource)
		{
			return Play(soundEffectResource, soundEffectResource.Volume ?? 1f, soundEffectResource.Pitch ?? 0f, soundEffectResource.Pan ?? 0f);
		}

		/// <summary>
		/// Plays a sound effect once and writes "sound: NAME". A sound effect without a name plays
		/// nothing.
		/// </summary>
		/// <param name="soundEffectResource">The sound effect.</param>
		/// <param name="volume">The volume.</param>
		/// <param name="pitch">The pitch.</param>
		/// <param name="pan">The stereo pan.</param>
		/// <returns>The sound effect's stream.</returns>
		public IAudibleInstance Play(SoundEffectResource soundEffectResource, float volume, float pitch, float pan)
		{
			AudibleInstance instance = new AudibleInstance(soundEffectResource.Source, false, TimeSpan.Zero, TimeSpan.Zero, pitch, pan)
			{
				MasterVolume = MasterSoundEffectVolume
			};

			if (!string.IsNullOrEmpty(soundEffectResource.Source))
			{
				Console.WriteLine($"sound: {soundEffectResource.Source}");
				instance.Play(TimeSpan.Zero, volume);
			}

			return instance;
		}

		/// <summary>
		/// Plays a background effect, which then appears in <see cref="BackgroundEffects"/> until it
		/// is stopped, and writes "sound: NAME". A sound effect without a name plays nothing.
		/// </summary>
		/// <returns>The background effect's stream.</returns>
		public IAudibleInstance PlayBackgroundEffect(SoundEffectResource soundEffectResource, TimeSpan fadeIn = default, TimeSpan offset = default, float volume = 1f, float pitch = 0f, float pan = 0f, TimeSpan? loopLength = default, TimeSpan? loopStart = default, bool isLooping = true)
		{
			AudibleInstance instance = new AudibleInstance(soundEffectResource.Source, isLooping, loopStart ?? TimeSpan.Zero, loopLength ?? TimeSpan.Zero, pitch, pan)
			{
				MasterVolume = MasterSoundEffectVolume,
				Position = offset
			};

			if (!string.IsNullOrEmpty(soundEffectResource.Source))
			{
				Console.WriteLine($"sound: {soundEffectResource.Source}");
				instance.Play(fadeIn, volume);
				backgroundEffects.Add(instance);
			}

			return instance;
		}

		/// <summary>
		/// Plays the <see cref="BuzzerSound"/>.
		/// </summary>
		public IAudibleInstance PlayBuzzer() => Play(BuzzerSound);

		/// <inheritdoc/>
		public IAudibleInstance PlayCancel() => null;

		/// <summary>
		/// Plays the <see cref="ConfirmSound"/>.
		/// </summary>
		public IAudibleInstance PlayConfirm() => Play(ConfirmSound);

		/// <summary>
		/// Plays the <see cref="CursorSound"/>.
		/// </summary>
		public IAudibleInstance PlayCursor() => Play(CursorSound);

		/// <summary>
		/// Plays the <see cref="MenuSound"/>.
		/// </summary>
		public IAudibleInstance PlayMenu() => Play(MenuSound);

		/// <inheritdoc/>
		public void Resume() { }

		/// <summary>
		/// Stops the music, at once or after fading out over <paramref name="fadeOut"/>.
		/// </summary>
		/// <param name="fadeOut">The length of the fade-out.</param>
		public void Stop(TimeSpan fadeOut = default)
		{
			CurrentMusic?.Stop(fadeOut);
		}

		/// <summary>
		/// Stops the background effect with the unique ID and removes it.
		/// </summary>
		/// <param name="uniqueID">The background effect's unique ID.</param>
		public void StopBackgroundEffect(Guid uniqueID)
		{
			IAudibleInstance backgroundEffect = backgroundEffects.Find(effect => effect.UniqueID == uniqueID);
			if (backgroundEffect != null)
			{
				backgroundEffect.Stop();
				backgroundEffects.Remove(backgroundEffect);
			}
		}

		/// <summary>
		/// Stops every background effect and removes them.
		/// </summary>
		public void StopBackgroundEffects()
		{
			foreach (IAudibleInstance backgroundEffect in backgroundEffects)
			{
				backgroundEffect.Stop();
			}

			backgroundEffects.Clear();
		}

		#endregion
	}
}

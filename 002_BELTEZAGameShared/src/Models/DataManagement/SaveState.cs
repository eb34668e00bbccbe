using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.DataManagement;

/// <summary>
/// Persisted save slot holding global variables, switches and optional display and audio settings.
/// Menus read it through GetSummary.
/// </summary>
public abstract class SaveState : ITagsContainer, IUniqueID
{
	#region Properties

	/// <summary>
	/// Gets or sets the date when this save state was created.
	/// </summary>
	public DateTime Created { get; set; }

	/// <summary>
	/// Gets or sets the amount of time that elapsed since the game began.
	/// </summary>
	public TimeSpan Elapsed { get; set; }

	/// <summary>
	/// Gets or sets the index of the save state.
	/// </summary>
	public int Index { get; set; }

	/// <summary>
	/// Gets or sets the (optional) times scalar for how fast the game should update when using the save state.
	/// </summary>
	public float GameUpdateTimeScalar { get; set; } = 1F;

	/// <summary>
	/// Gets or sets whether this save state is empty.
	/// </summary>
	public bool IsEmpty { get; set; }

	/// <summary>
	/// Gets or sets whether the game screen should occupy the entire display.
	/// </summary>
	public bool? IsFullscreen { get; set; }

	/// <summary>
	/// Gets or sets whether this save state is hidden.
	/// </summary>
	public bool IsHidden { get; set; }

	/// <summary>
	/// Gets or sets whether this save state is visible.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public bool IsVisible
	{
		get => !IsHidden;
		set => IsHidden = !value;
	}

	/// <summary>
	/// Gets or sets the (optional) value to use for the game's music volume.
	/// </summary>
	public float? MusicVolume { get; set; }

	/// <summary>
	/// Gets or sets the resolution of the save state.
	/// </summary>
	public Rectangle2D? Resolution { get; set; }

	/// <summary>
	/// Gets or sets the (optional) value to use for the game's sound effect volume.
	/// </summary>
	public float? SoundEffectVolume { get; set; }

	/// <summary>
	/// Gets the switches of the save state.
	/// </summary>
	public bool[] Switches { get; set; }

	/// <summary>
	/// Gets or sets the meta tags associated with the save state.
	/// </summary>
	public Tags Tags { get; set; } = [];

	/// <summary>
	/// Gets or sets the title of the save state.
	/// </summary>
	public string Title { get; set; }

	/// <summary>
	/// Gets the unique identifier of the save state.
	/// </summary>
	public Guid UniqueID { get; set; }

	/// <summary>
	/// Gets or sets the date when this save state was last saved.
	/// </summary>
	public DateTime Updated { get; set; }

	/// <summary>
	/// Gets or sets whether the game should use the viewport resolution for rendering drawings.
	/// </summary>
	public bool? UseViewportResolution { get; set; }

	/// <summary>
	/// Gets the variables of the save state.
	/// </summary>
	public string[] Variables { get; set; }

	/// <summary>
	/// Gets or sets the width and height in pixels that the game viewport should occupy on the display.
	/// </summary>
	public Rectangle2D? ViewportResolution { get; set; }

	#endregion

	#region Methods

	/// <summary>
	/// Gets a summary describing the save state.
	/// </summary>
	public abstract SaveStateSummary GetSummary();

	/// <summary>
	/// Loads the save state into the game.
	/// </summary>
	public virtual void Load()
	{
		// Volumes are applied only when stored; a null keeps whatever the audio system currently
		// uses.
		if (MusicVolume.HasValue)
		{
			GameAgent.Audio.MasterMusicVolume = MusicVolume.Value;
		}

		if (SoundEffectVolume.HasValue)
		{
			GameAgent.Audio.MasterSoundEffectVolume = SoundEffectVolume.Value;
		}

		// Applied unconditionally, unlike the volumes. A save taken without system settings stores
		// 1, which resets the game to normal speed.
		GameAgent.UpdateTimeScalar = GameUpdateTimeScalar;
		LoadGlobalData();
	}

	/// <summary>
	/// Loads the save state's display settings; <see cref="Load"/> loads the variables, switches,
	/// volumes and time scalar, and a loaded game runs both.
	/// </summary>
	public virtual void LoadCore()
	{
		// Each display setting is nullable, so a save taken without system settings leaves the
		// current display unchanged.
		if (IsFullscreen.HasValue)
		{
			GameAgent.Graphics.IsFullscreen = IsFullscreen.Value;
		}

		if (Resolution.HasValue)
		{
			GameAgent.Graphics.SetInternalResolution(
				Resolution.Value.Width,
				Resolution.Value.Height);
		}

		if (UseViewportResolution.HasValue)
		{
			GameAgent.Graphics.UseViewportResolution = UseViewportResolution.Value;
		}

		if (ViewportResolution.HasValue)
		{
			GameAgent.Graphics.SetViewportResolution(
				ViewportResolution.Value.Width,
				ViewportResolution.Value.Height);
		}
	}

	/// <summary>
	/// Stamps identity and timestamps, then captures the global data. When includeSystemSettings is
	/// false, display and audio settings are cleared to null so Load and LoadCore skip them.
	/// </summary>
	public virtual void SetData(bool includeSystemSettings)
	{
		// An ID is assigned only once, so saving again into the same state keeps its identity.
		if (UniqueID == Guid.Empty)
		{
			UniqueID = Guid.NewGuid();
		}

		// MinValue marks a state that was never saved. The first save sets Created and Updated to
		// the same instant, and later saves move only Updated.
		if (Created == DateTime.MinValue)
		{
			Created = Updated = DateTime.Now;
		}
		else
		{
			Updated = DateTime.Now;
		}

		IsEmpty = false;

		if (includeSystemSettings)
		{
			IsFullscreen = GameAgent.Graphics.IsFullscreen;
			Resolution = GameAgent.Graphics.Resolution;
			UseViewportResolution = GameAgent.Graphics.UseViewportResolution;
			ViewportResolution = GameAgent.Graphics.ViewportResolution;
			MusicVolume = GameAgent.Audio.MasterMusicVolume;
			SoundEffectVolume = GameAgent.Audio.MasterSoundEffectVolume;
			GameUpdateTimeScalar = GameAgent.UpdateTimeScalar;
		}
		else
		{
			IsFullscreen = default;
			Resolution = default;
			UseViewportResolution = default;
			ViewportResolution = default;
			MusicVolume = default;
			SoundEffectVolume = default;
			// The time scalar is not nullable, so 1 stands for normal speed here instead of null.
			GameUpdateTimeScalar = 1F;
		}

		SaveGlobalData(
			GameAgent.GlobalData.Variables,
			GameAgent.GlobalData.Switches);
	}

	protected void LoadGlobalData()
	{
		// Copies only the overlap. If the save holds 10 variables and the game has 12, the last 2
		// keep their current values, and extra saved entries are ignored. A null array copies
		// nothing.
		for (var i = 0; i < GameAgent.GlobalData.Variables.Length && i < Variables?.Length; i++)
		{
			GameAgent.GlobalData.Variables[i].Value = Variables[i];
		}

		for (var i = 0; i < GameAgent.GlobalData.Switches.Length && i < Switches?.Length; i++)
		{
			GameAgent.GlobalData.Switches[i] = Switches[i];
		}
	}

	protected void SaveGlobalData(Variable[] variables, bool[] switches)
	{
		// Fresh arrays sized to the live data, so the save never holds the game's own arrays.
		Variables = new string[variables.Length];
		Switches = new bool[switches.Length];

		for (var i = 0; i < variables.Length; i++)
		{
			Variables[i] = variables[i].Value;
		}

		for (var i = 0; i < switches.Length; i++)
		{
			Switches[i] = switches[i];
		}
	}

	protected void SetSummaryData(SaveStateSummary summary)
	{
		summary.Created = Created;
		summary.Elapsed = Elapsed;
		summary.Index = Index;
		summary.IsEmpty = IsEmpty;
		summary.IsVisible = IsVisible;
		summary.Title = Title;
		// Tags are cloned so that editing the summary's tags leaves the save state's tags
		// unchanged.
		summary.Tags = Tags.Clone();
		summary.UniqueID = UniqueID;
		summary.Updated = Updated;
	}

	#endregion
}

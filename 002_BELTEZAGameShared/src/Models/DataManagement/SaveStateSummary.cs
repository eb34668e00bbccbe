using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.DataManagement;

/// <summary>
/// Menu view of a save state, filled from it by SaveState.SetSummaryData.
/// </summary>
public abstract class SaveStateSummary : ITagsContainer, IUniqueID
{
	#region Constructors

	protected SaveStateSummary()
	{
		// Starts at -1, outside any slot index, until a real index is assigned.
		Index = -1;
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the date when the save state was created.
	/// </summary>
	public DateTime Created { get; set; }

	/// <summary>
	/// Gets the amount of time that has elapsed.
	/// </summary>
	public TimeSpan Elapsed { get; set; }

	/// <summary>
	/// Gets the index of the summary.
	/// The index corresponds to the underlying storage data location, whether that be a physical location on a hard drive or a memory array slot.
	/// </summary>
	public int Index { get; set; }

	/// <summary>
	/// Gets or sets whether the save state data is empty and isn't meant to be displayed or used to load a save state.
	/// </summary>
	public bool IsEmpty { get; set; }

	/// <summary>
	/// Gets or sets whether the save state is hidden.
	/// </summary>
	public bool IsHidden { get; set; }

	/// <summary>
	/// Gets or sets whether the save state is visible in UI.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public bool IsVisible
	{
		get => !IsHidden;
		set => IsHidden = !value;
	}

	/// <summary>
	/// Gets the playtime as a human-readable string
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public string Playtime => Elapsed.ToString(@"hh\:mm\:ss");

	/// <summary>
	/// Gets the tags associated with the summary.
	/// </summary>
	public Tags Tags { get; set; } = [];

	/// <summary>
	/// Gets or sets the title of the save state.
	/// </summary>
	public string Title { get; set; }

	/// <summary>
	/// Gets the unique ID of the save state summary.
	/// </summary>
	public Guid UniqueID { get; set; }

	/// <summary>
	/// Gets or sets the date when the save state was updated.
	/// </summary>
	public DateTime Updated { get; set; }

	#endregion
}

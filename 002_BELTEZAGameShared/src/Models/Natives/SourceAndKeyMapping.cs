#region Usings

using System.Text.Json.Serialization;

#endregion
namespace BELTEZA.Game.Shared.Models.Natives;

/// <summary>
/// An implementation of <see cref="Observable"/> defining user-defined mapping to source types.
/// </summary>
public class SourceAndKeyMapping : Observable
{
	#region Constructors

	/// <summary>
	/// Creates a new instance of <see cref="SourceAndKeyMapping"/>.
	/// </summary>
	public SourceAndKeyMapping()
	{
		// Do nothing.
	}

	#endregion

	#region Properties

	/// <summary>
	/// Returns or sets a friendly name associated with the key.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public string? FriendlyName
	{
		// Ignored by both JSON serializers, so the name is lost on save and has to be filled in
		// again after loading.
		get => this.friendlyName;
		set => this.UpdateProperty(ref this.friendlyName, value);
	}

	/// <summary>
	/// Returns or sets the index of the global variable that is updated when the source type produces a value.
	/// </summary>
	public int GlobalVariableIndex
	{
		// Only the source type and key identify the input; this index names the global variable
		// that receives the value.
		get => this.globalVariableIndex;
		set => this.UpdateProperty(ref this.globalVariableIndex, value);
	}

	/// <summary>
	/// Returns or set the key of the source type.
	/// </summary>
	public int? Key
	{
		// Nullable, so a mapping with no key assigned is distinct from one bound to key zero.
		get => this.key;
		set => this.UpdateProperty(ref this.key, value);
	}

	/// <summary>
	/// Returns or sets the source input source type.
	/// </summary>
	public InputSourceType SourceType
	{
		get => this.sourceType;
		set => this.UpdateProperty(ref this.sourceType, value);
	}

	/// <summary>
	/// Returns or sets a switch value specifying if the axis change produced by the input source shall be stored in a global variable.
	/// </summary>
	public bool StoreAxisChangeInGlobalVariable
	{
		get => this.storeAxisChangeInGlobalVariable;
		set => this.UpdateProperty(ref this.storeAxisChangeInGlobalVariable, value);
	}

	#endregion

	#region Fields

	private string? friendlyName;
	private int globalVariableIndex;
	private int? key;
	private InputSourceType sourceType;
	private bool storeAxisChangeInGlobalVariable;

	#endregion
}

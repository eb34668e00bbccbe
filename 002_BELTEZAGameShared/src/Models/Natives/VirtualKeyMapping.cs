#region Usings

using BELTEZA.Game.Shared.Models.Scripts;

using System.Collections.ObjectModel;

#endregion
namespace BELTEZA.Game.Shared.Models.Natives;

/// <summary>
/// An implementation of <see cref="Observable"/> defining user-defined mapping to source types.
/// </summary>
public class VirtualKeyMapping : Observable
{
	#region Constructors

	/// <summary>
	/// Creates a new instance of <see cref="VirtualKeyMapping"/>.
	/// </summary>
	public VirtualKeyMapping()
	{
		// Do nothing.
	}

	#endregion

	#region Fields

	/// <summary>
	/// Null and zero are distinct values here, since the field is nullable; a new mapping starts at
	/// zero rather than null.
	/// </summary>
	private int? cooldown = 0;
	/// <summary>
	/// The enter, exit and ongoing scripts start as empty instances, so readers of these properties
	/// never see null unless a caller assigns one.
	/// </summary>
	private Script enterScript = new();
	private Script exitScript = new();
	private int id;
	private bool ignoresInputBlocks = false;
	private bool isRequiringKeyRelease = false;
	/// <summary>
	/// The setter replaces the whole collection; anything subscribed to change events on the old
	/// collection keeps watching the old instance.
	/// </summary>
	private ObservableCollection<SourceAndKeyMapping> mapping = new();
	/// <summary>
	/// A hash set, so listing the same command ID twice has no effect.
	/// </summary>
	private HashSet<int> mutuallyExclusiveCommands = new();
	/// <summary>
	/// Left null by the constructor; this is the only reference-typed field without a default
	/// value.
	/// </summary>
	private string name;
	private Script ongoingScript = new();

	#endregion

	#region Properties

	/// <summary>
	/// Returns or sets the cool-down interval in milliseconds of the element.
	/// </summary>
	public int? Cooldown
	{
		get => this.cooldown;
		set => this.UpdateProperty(ref this.cooldown, value);
	}

	/// <summary>
	/// Returns or sets a <see cref="Script"/> that is executed only when the element enters its <see cref="VirtualKeyState.Pressed"/> state.
	/// </summary>
	public Script EnterScript
	{
		get => this.enterScript;
		set => this.UpdateProperty(ref this.enterScript, value);
	}

	/// <summary>
	/// Returns or sets a <see cref="Script"/> that is executed only when the element exits its <see cref="VirtualKeyState.Pressed"/> state.
	/// </summary>
	public Script ExitScript
	{
		get => this.exitScript;
		set => this.UpdateProperty(ref this.exitScript, value);
	}

	/// <summary>
	/// Returns or sets an identifier to the virtual key mapping.
	/// </summary>
	public int ID
	{
		// Negative values mark system-defined mappings, as read by IsSystemVirtualKey, so user
		// mappings should keep IDs at zero or above.
		get => this.id;
		set => this.UpdateProperty(ref this.id, value);
	}

	/// <summary>
	/// Returns or sets if the virtual key mapping ignores input blocks.
	/// </summary>
	public bool IgnoresInputBlocks
	{
		get => this.ignoresInputBlocks;
		set => this.UpdateProperty(ref this.ignoresInputBlocks, value);
	}

	/// <summary>
	/// Returns if this instance is a system-defined virtual key code instance.
	/// </summary>
	public bool IsSystemVirtualKey => this.ID < 0;

	/// <summary>
	/// Returns or sets a switch value specifying if a key mapping needs to be released before this key mapping can activate.
	/// </summary>
	public bool IsRequiringKeyRelease
	{
		get => this.isRequiringKeyRelease;
		set => this.UpdateProperty(ref this.isRequiringKeyRelease, value);
	}

	/// <summary>
	/// Returns or sets the collection of <see cref="SourceAndKeyMapping"/> instances used for mapping the virtual key type to a source type.
	/// </summary>
	public ObservableCollection<SourceAndKeyMapping> Mapping
	{
		get => this.mapping;
		set => this.UpdateProperty(ref this.mapping, value);
	}

	/// <summary>
	/// Returns or sets a collection of mutually exclusive virtual key mappings. If any of the virtual key mappings specified in the collection are in their <see cref="VirtualKeyState.Pressed"/> state, the associated <see cref="enterScript"/> and on-going script in the virtual key mapping will be ignored. Exit scripts are executed regardless. In addition, no state change will be performed if pressing the associate virtual key code would otherwise change its state to <see cref="VirtualKeyState.Pressed"/>.
	/// </summary>
	public HashSet<int> MutuallyExclusiveCommands
	{
		get => this.mutuallyExclusiveCommands;
		set => this.UpdateProperty(ref this.mutuallyExclusiveCommands, value);
	}

	/// <summary>
	/// Returns or sets the name of the command binding entry.
	/// </summary>
	public string Name
	{
		get => this.name;
		set => this.UpdateProperty(ref this.name, value);
	}

	/// <summary>
	/// Returns or sets a <see cref="Script"/> that is executed every frame of the execution lifetime while the element is in its <see cref="VirtualKeyState.Pressed"/> state.
	/// </summary>
	public Script OngoingScript
	{
		get => this.ongoingScript;
		set => this.UpdateProperty(ref this.ongoingScript, value);
	}

	#endregion
}

using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.UserInterface;

/// <summary>
/// A command that manages user interface operations.
/// </summary>
/// <seealso cref="Command" />
public abstract class UserInterfaceCommand : Command
{
	/// <summary>
	/// The command's group name.
	/// </summary>
	protected const string UserInterfaceGroup = "User Interface";

	/// <summary>
	/// The command's group order.
	/// </summary>
	protected const int UserInterfaceGroupOrder = 95;

	/// <summary>
	/// The push menu command's ordering.
	/// </summary>
	protected const int PushMenuOrder = 0;

	/// <summary>
	/// The pop menu command's ordering.
	/// </summary>
	protected const int PopMenuOrder = 1;

	/// <summary>
	/// The open overlay command's ordering.
	/// </summary>
	protected const int OpenOverlayOrder = 2;

	/// <summary>
	/// The push focus command's ordering.
	/// </summary>
	protected const int PushFocusOrder = 10;

	/// <summary>
	/// The pop focus command's ordering.
	/// </summary>
	protected const int PopFocusOrder = 11;

	/// <summary>
	/// The toggle user interface element visibility command's
	/// ordering.
	/// </summary>
	protected const int ToggleUserInterfaceElementVisibilityOrder = 20;

	/// <summary>
	/// The close user interface command's ordering.
	/// </summary>
	protected const int CloseUserInterfaceOrder = 99;

	/// <summary>
	/// The save unique ID to variable command's ordering.
	/// </summary>
	protected const int SaveUniqueIDToVariableOrder = 100;

	/// <summary>
	/// The set user interface element context command's ordering.
	/// </summary>
	protected const int SetUserInterfaceElementContextOrder = 101;

	/// <summary>
	/// The refresh user interface element context command's ordering.
	/// </summary>
	protected const int RefreshUserInterfaceElementContextOrder = 102;

	/// <summary>
	/// The reset user interface element selection command's ordering.
	/// </summary>
	protected const int ResetUserInterfaceElementSelectionOrder = 103;


	/// <summary>
	/// Gets the command category.
	/// </summary>
	/// <value>The command category.</value>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override string Category => UserInterfaceGroup;

	/// <summary>
	/// Gets the order in which this command's group should be displayed
	/// in lists.
	/// </summary>
	/// <value>The order in which this command's group should be
	/// displayed in lists.</value>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override int GroupOrder => UserInterfaceGroupOrder;

	/// <summary>
	/// Gets a color to use the the command in editors.
	/// </summary>
	/// <value>The command display color.</value>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override Color EditorColor { get; } = new(255, 235, 59);
}

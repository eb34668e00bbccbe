using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.System;

/// <summary>
/// Changes the speed at which the game runs.
/// </summary>
/// <seealso cref="SystemCommand" />
[JsonTypeRegistry(typeof(ChangeGameSpeedCommand), typeof(Command))]
public class ChangeGameSpeedCommand : SystemCommand, ISystemCommand
{
	#region Private Variables

	/// <summary>
	/// Starts as the literal 1 through the implicit float conversion, so a newly added command
	/// assigns 1 until edited. On execution the multiplier is evaluated against the caller's local
	/// variables when the parameter is an ILocalDataSource, or null otherwise, together with the
	/// global variables. The resulting number is assigned to GameAgent.UpdateTimeScalar.
	/// </summary>
	private VariableOrValue multiplier = 1F;

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets or sets the amount to modify the game speed.
	/// </summary>
	/// <value>The change multiplier.</value>
	public VariableOrValue Multiplier
	{
		get => multiplier;
		set => UpdateProperty(ref multiplier, value);
	}

	/// <summary>
	/// Gets the topic to display when looking up help.
	/// </summary>
	/// <value>The help topic.</value>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override string HelpTopic => "Commands/Change Game Speed";

	/// <summary>
	/// Gets the name of the command to display in the list of available
	/// commands.
	/// </summary>
	/// <value>The name of the command.</value>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Change Game Speed";

	/// <summary>
	/// Gets the command's sort position relative to other commands in
	/// the same category.
	/// </summary>
	/// <value>The command's sort order.</value>
	/// <remarks>The lower the number, the higher up the list the
	/// command will be positioned.</remarks>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override int SortOrder => 100;

	#endregion

	#region Executors

	/// <summary>
	/// Executes the functionality for this command.
	/// </summary>
	/// <param name="parameter">An optional parameter to pass to the
	/// executor.</param>
	public override void Execute(object? parameter)
		=> GameAgent.UpdateTimeScalar = Multiplier.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

	#endregion
}

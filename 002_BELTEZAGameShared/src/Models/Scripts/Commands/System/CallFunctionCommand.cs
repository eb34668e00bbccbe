using System.Collections.ObjectModel;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.System;

/// <summary>
/// Calls a function.
/// </summary>
/// <seealso cref="SystemCommand" />
[JsonTypeRegistry(typeof(CallFunctionCommand), typeof(Command))]
public class CallFunctionCommand : SystemCommand, ISystemCommand
{
	#region Private Variables

	/// <summary>
	/// The function is chosen by its position in GameAgent.Database.Functions, so reordering that
	/// list changes which function this command calls.
	/// </summary>
	private int functionIndex;
	/// <summary>
	/// Each list maps by position. Input entry i feeds the function's slot i, and output entry i
	/// reads its slot i + 100. The lists start empty, so a new command passes nothing in or out.
	/// </summary>
	private ObservableCollection<SwitchOrValue> inputSwitches = new();
	private ObservableCollection<VariableOrValue> inputVariables = new();
	private ObservableCollection<SwitchOrValue> outputSwitches = new();
	private ObservableCollection<VariableOrValue> outputVariables = new();

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets or sets the index of the function to call.
	/// </summary>
	/// <value>The function index.</value>
	public int FunctionIndex
	{
		get => functionIndex;
		set => UpdateProperty(ref functionIndex, value);
	}

	/// <summary>
	/// Gets or sets the input local switch values to send to the
	/// function.
	/// </summary>
	/// <value>The input local switch values.</value>
	public ObservableCollection<SwitchOrValue> InputSwitches
	{
		get => inputSwitches;
		set => UpdateProperty(ref inputSwitches, value);
	}

	/// <summary>
	/// Gets or sets the input local variable values to send to the
	/// function.
	/// </summary>
	/// <value>The input local variable values.</value>
	public ObservableCollection<VariableOrValue> InputVariables
	{
		get => inputVariables;
		set => UpdateProperty(ref inputVariables, value);
	}

	/// <summary>
	/// Gets or sets the output local switch values to send to the
	/// function.
	/// </summary>
	/// <value>The output local switch values.</value>
	public ObservableCollection<SwitchOrValue> OutputSwitches
	{
		get => outputSwitches;
		set => UpdateProperty(ref outputSwitches, value);
	}

	/// <summary>
	/// Gets or sets the output local variable values to send to the
	/// function.
	/// </summary>
	/// <value>The output local variable values.</value>
	public ObservableCollection<VariableOrValue> OutputVariables
	{
		get => outputVariables;
		set => UpdateProperty(ref outputVariables, value);
	}

	/// <summary>
	/// Gets the topic to display when looking up help.
	/// </summary>
	/// <value>The help topic.</value>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override string HelpTopic => "Commands/Call Function";

	/// <summary>
	/// Gets the name of the command to display in the list of available
	/// commands.
	/// </summary>
	/// <value>The name of the command.</value>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Call Function";

	/// <summary>
	/// Gets the command's sort position relative to other commands in
	/// the same category.
	/// </summary>
	/// <value>The command's sort order.</value>
	/// <remarks>The lower the number, the higher up the list the
	/// command will be positioned.</remarks>
	[JsonIgnore]
	[global::System.Text.Json.Serialization.JsonIgnore]
	public override int SortOrder => 1;

	#endregion

	#region Executors

	/// <summary>
	/// Executes the functionality for this command.
	/// </summary>
	/// <param name="parameter">An optional parameter to pass to the
	/// executor.</param>
	public override void Execute(object? parameter)
	{
		// When this returns null, the command does nothing and reports no error.
		var function = GameAgent.Database.Functions.GetValueAtIndexOrDefault(functionIndex);

		// Inputs are written into the function's own switch and variable arrays. They must be set
		// before its script runs, and outputs can be read only after it returns. A parameter that
		// is not an ILocalDataSource becomes null, which makes every local-source branch below
		// fail its bounds check and be skipped.
		if (function != null)
		{
			// Instantiate the function into a handler
			var handler = new FunctionScriptHandler(function, function);

			// Inject the specified input parameters into the function
			SetInputParameters(function, parameter as ILocalDataSource);

			// Run the command
			handler.Execute(function.Script);

			// Get the output parameters back out of the function
			SetOutputParameters(function, parameter as ILocalDataSource);
		}
	}

	/// <summary>
	/// Replaces a function's input switch and variable values from this
	/// command's input values.
	/// </summary>
	/// <param name="function">The function.</param>
	/// <param name="localDataSource">The local data source.</param>
	private void SetInputParameters(Function function, ILocalDataSource? localDataSource)
	{
		// Run through the input switches
		for (var i = 0; (i < InputSwitches.Count) && (i < function.InputSwitchCount); i++)
		{
			// The loop stops at the shorter of the two counts. Extra inputs are ignored, and
			// function slots with no input, or whose input matches no branch below, keep the value
			// they already hold.
			var input = InputSwitches[i];

			// If it's a standard value, copy that
			if (input.IsValue)
			{
				function.Switches[i] = input.Value;
			}

			// If it's a local switch, copy from the local data source
			else if ((input.SwitchIndex >= 0)
				&& input.IsLocalSwitch
				&& (input.SwitchIndex < localDataSource?.Switches.Length))
			{
				// The lifted comparison above is false when localDataSource is null, so it is
				// non-null here.
				function.Switches[i] = localDataSource.Switches[input.SwitchIndex];
			}

			// If it's a global switch, copy from the global data source
			else if ((input.SwitchIndex >= 0)
				&& input.IsGlobalSwitch
				&& (input.SwitchIndex < GameAgent.GlobalData?.Switches.Length))
			{
				// Likewise, GlobalData is non-null once its bounds check has passed.
				function.Switches[i] = GameAgent.GlobalData.Switches[input.SwitchIndex];
			}
		}

		// Run through the input variables
		for (var i = 0; (i < InputVariables.Count) && (i < function.InputVariableCount); i++)
		{
			var input = InputVariables[i];

			// If it's a standard value, copy that
			if (input.IsValue)
			{
				function.Variables[i].Set(input.Value);
			}

			// If it's a local variable, copy from the local data source
			else if ((input.VariableIndex >= 0)
				&& input.IsLocalVariable
				&& (input.VariableIndex < localDataSource?.Variables.Length))
			{
				function.Variables[i].Set(localDataSource.Variables[input.VariableIndex]);
			}

			// If it's a global variable, copy from the global data source
			else if ((input.VariableIndex >= 0)
				&& input.IsGlobalVariable
				&& (input.VariableIndex < GameAgent.GlobalData?.Variables.Length))
			{
				function.Variables[i].Set(GameAgent.GlobalData.Variables[input.VariableIndex].Value);
			}
		}
	}

	/// <summary>
	/// Copies a function's output switch and variable values into this
	/// command's output values.
	/// </summary>
	/// <param name="function">The function.</param>
	/// <param name="localDataSource">The local data source.</param>
	private void SetOutputParameters(Function function, ILocalDataSource? localDataSource)
	{
		// Run through the output switches
		for (var i = 0; (i < OutputSwitches.Count) && (i < function.OutputSwitchCount); i++)
		{
			var output = OutputSwitches[i];

			// Skip anything that's a value or doesn't point to a
			// switch
			if (output.IsValue || (output.SwitchIndex < 0))
			{
				// A literal value has no storage to receive an output, so its slot is passed over.
				continue;
			}

			// Skip everything after 100 (function local switches)
			if ((i + 100) >= function.Switches?.Length)
			{
				// Output i reads function slot i + 100; for example, output 2 reads slot 102.
				// Every later i is larger, so the loop ends here rather than skipping.
				break;
			}

			// If it's a local switch, copy from the function's
			// switch list to the local data source
			if ((output.SwitchIndex >= 0)
				&& output.IsLocalSwitch
				&& (output.SwitchIndex < localDataSource?.Switches.Length))
			{
				localDataSource.Switches[output.SwitchIndex] = function.Switches[i + 100];
			}

			// If it's a global switch, copy from the function's
			// switch list to the global data source
			else if ((output.SwitchIndex >= 0)
				&& output.IsGlobalSwitch
				&& (output.SwitchIndex < GameAgent.GlobalData?.Switches.Length))
			{
				GameAgent.GlobalData.Switches[output.SwitchIndex] = function.Switches[i + 100];
			}
		}

		// Run through the output variables
		for (var i = 0; (i < OutputVariables.Count) && (i < function.OutputVariableCount); i++)
		{
			var output = OutputVariables[i];

			// Skip anything that's a value or doesn't point to a
			// variable
			if (output.IsValue || (output.VariableIndex < 0))
			{
				continue;
			}

			// Skip everything after 100 (function local variables)
			if ((i + 100) >= function.Variables?.Length)
			{
				// Same slot rule as the switches: output i reads variable slot i + 100.
				break;
			}

			// If it's a local variable, copy from the function's
			// variable list to the local data source
			if ((output.VariableIndex >= 0)
				&& output.IsLocalVariable
				&& (output.VariableIndex < localDataSource?.Variables.Length))
			{
				localDataSource.Variables[output.VariableIndex].Set(function.Variables[i + 100]);
			}

			// If it's a global variable, copy from the function's
			// variable list to the global data source
			else if ((output.VariableIndex >= 0)
				&& output.IsGlobalVariable
				&& (output.VariableIndex < GameAgent.GlobalData?.Variables.Length))
			{
				GameAgent.GlobalData.Variables[output.VariableIndex].Set(function.Variables[i + 100]);
			}
		}
	}

	#endregion
}

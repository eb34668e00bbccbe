#region Usings

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

using Newtonsoft.Json;


#endregion
namespace BELTEZA.Game.Shared.Models.DataSources;

/// <summary>
/// A class implementing <see cref="DataSource"/> that defines a source for data concerning the data management subsystem.
/// </summary>
[JsonTypeRegistry(typeof(DataManagementDataSource), typeof(DataSource))]
public class DataManagementDataSource : DataSource
{
	#region Properties

	/// <inheritdoc cref="DataManagementProperty"/>
	public DataManagementProperty DataManagementProperty
	{
		get => this.dataManagementProperty;
		set => this.UpdateProperty(ref this.dataManagementProperty, value);
	}

	/// <inheritdoc cref="ParameterIndex"/>
	public VariableOrValue ParameterIndex
	{
		// Only read for SaveStateSummaryUniqueID, where it selects which save state to use.
		get => this.parameterIndex;
		set => this.UpdateProperty(ref this.parameterIndex, value);
	}

	/// <summary>
	/// Returns if an index is required for data retrieval.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public bool IsIndexRequired => this.DataManagementProperty == DataManagementProperty.SaveStateSummaryUniqueID;


	/// <summary>
	/// Returns the name of the data souce.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Data Management";

	#endregion

	#region Methods

	/// <summary>
	/// Gets an object from the game management system the data source represents by its unique identifier.
	/// </summary>
	/// <param name="uniqueID">The unique identifier identifies the object returned.</param>
	/// <returns>The object identified by the unique identifier; otherwise, returns <see langword="null"/> if the object na be not be found.</returns>
	public override object? GetByUniqueID(Guid uniqueID) => null;

	/// <summary>
	/// Returns the property name.
	/// </summary>
	/// <param name="isVariable">
	/// <para>
	/// A switch value specifying whether the data source is defined using a variable target type.
	/// </para>
	/// <para>
	/// If <see langword="true"/>, the property returns the variable-based property.
	/// </para>
	/// <para>
	/// If <see langword="false"/>, the property returns the flag-based switch.
	/// </para>
	/// </param>
	/// <returns>The property name.</returns>
	public override string? GetProperty(bool isVariable = true) => isVariable ? this.DataManagementProperty.GetDescription() : null;

	/// <summary>
	/// Sets the variable the data source represents.
	/// </summary>
	/// <param name="variable">The variable to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
	{
		// There is no SetSwitch override, so switches targeting this source keep their previous
		// value.
		switch (this.DataManagementProperty)
		{
			case DataManagementProperty.Count: variable.Set(GameAgent.DataManagement.States.Count); break;
			case DataManagementProperty.SaveStateSummaryUniqueID:
				// Evaluated against local variables first and then global ones; a null
				// ParameterIndex gives a null index.
				var stateIndex = this.ParameterIndex?.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
				// The pattern is false for null, so a null index and indices outside zero to Count
				// minus one leave the variable unchanged. For example, with 3 states, index 3 does
				// nothing.
				if (stateIndex is >= 0 && stateIndex < GameAgent.DataManagement.States.Count)
				{
					// Stored as the Guid's string form, so it can be read back later by
					// GetByUniqueID(string).
					variable.Set(GameAgent.DataManagement.States[stateIndex.Value].UniqueID.ToString());
				}
				break;
		}
	}
	#endregion

	#region Fields

	private DataManagementProperty dataManagementProperty;
	private VariableOrValue parameterIndex = new();
	#endregion
}

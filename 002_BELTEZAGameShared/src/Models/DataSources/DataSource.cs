#region Usings

using BELTEZA.Game.Shared.Models.Scripts;

using Newtonsoft.Json;

#endregion
namespace BELTEZA.Game.Shared.Models.DataSources;

/// <summary>
/// An abstract class implementing <see cref="Observable"/> that defines a source of information.
/// </summary>
public abstract class DataSource : Observable
{
	#region Properties

	/// <summary>
	/// Gets the name of data source.
	/// </summary>
	public abstract string Name
	{
		get;
	}

	/// <summary>
	/// Returns a switch value specifying whether the underlying data source produces a switch value - i.e., a <see langword="true"/> or <see langword="false"/> value.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public virtual bool IsSwitchSupported => true;

	/// <summary>
	/// Returns a switch value specifying whether the underlying data source produces a variable value.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public virtual bool IsVariableSupported => true;

	#endregion

	#region Methods

	/// <summary>
	/// Gets an object from the game management system the data source represents by the string form of its unique identifier.
	/// </summary>
	/// <param name="uniqueID">The unique identifier of the object to return.</param>
	/// <returns>The object identified by the unique identifier, if the identifier can be parsed and the object is found; otherwise, <see langword="null"/>.</returns>
	public object? GetByUniqueID(string uniqueID)
	{
		// Unparseable text returns null, the same result as an ID that is not found.
		if (Guid.TryParse(uniqueID, out var id))
		{
			return this.GetByUniqueID(id);
		}

		return null;
	}

	/// <summary>
	/// Gets the property to evaluate.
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
	/// <returns>The property name, if any; otherwise, <see langword="null"/>.</returns>
	public abstract string? GetProperty(bool isVariable = true);

	/// <summary>
	/// Gets an object from the game management system the data source represents by its unique identifier.
	/// </summary>
	/// <param name="uniqueID">The unique identifier identifies the object returned.</param>
	/// <returns>The object identified by the unique identifier; otherwise, returns <see langword="null"/> if the object na be not be found.</returns>
	public abstract object? GetByUniqueID(Guid uniqueID);

	/// <summary>
	/// Sets the switch to the value the data source represents.
	/// </summary>
	/// <param name="switch">The switch to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public virtual void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null) { }

	/// <summary>
	/// Sets the variable to the value the data source represents.
	/// </summary>
	/// <param name="variable">The variable to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public virtual void SetVariable(Variable variable, ILocalDataSource? localDataSource = null) { }
	#endregion
}

#region Usings

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Scripts;

using Newtonsoft.Json;

#endregion
namespace BELTEZA.Game.Shared.Models.DataSources;

/// <summary>
/// A class implementing <see cref="DataSource"/> that defines a source for data concerning lightweight <see cref="IAudibleInstance"/> instances for 2D space.
/// </summary>
[JsonTypeRegistry(typeof(BackgroundEffectDataSource), typeof(DataSource))]
public class BackgroundEffectDataSource : UniqueIDDataSource
{
	#region Properties

	/// <summary>
	/// Gets or sets the boolean flag to retrieve.
	/// </summary>
	public BackgroundEffectFlag BackgroundEffectFlag
	{
		get => this.backgroundEffectFlag;
		set => this.UpdateProperty(ref this.backgroundEffectFlag, value);
	}

	/// <summary>
	/// Gets or sets the floating point property to retrieve.
	/// </summary>
	public BackgroundEffectProperty BackgroundEffectProperty
	{
		get => this.backgroundEffectProperty;
		set => this.UpdateProperty(ref this.backgroundEffectProperty, value);
	}

	/// <summary>
	/// Returns if an index is required for data retrieval.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public bool IsIndexRequired => false;

	/// <summary>
	/// Returns the name of the data source.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Background Effect";

	#endregion

	#region Methods

	/// <summary>
	/// Gets an object from the game management system the data source represents by its unique identifier.
	/// </summary>
	/// <param name="uniqueID">The unique identifier identifies the object returned.</param>
	/// <returns>The object identified by the unique identifier; otherwise, returns <see langword="null"/> if the object na be not be found.</returns>
	public override object? GetByUniqueID(Guid uniqueID)
	{
		// A linear scan by unique ID; the first match is returned, so duplicate IDs resolve to the
		// earliest entry.
		for (var a = 0; a < GameAgent.Audio.BackgroundEffects.Count; ++a)
		{
			if (GameAgent.Audio.BackgroundEffects[a].UniqueID == uniqueID)
			{
				return GameAgent.Audio.BackgroundEffects[a];
			}
		}

		return null;
	}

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
	public override string GetProperty(bool isVariable = true) => (isVariable ? this.BackgroundEffectProperty.GetDescription() : this.BackgroundEffectFlag.GetDescription())!;

	/// <summary>
	/// Sets the variable the data source represents.
	/// </summary>
	/// <param name="variable">The variable to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
	{
		// The source variable holds the target's unique ID as a string; local sources read from
		// the supplied local data, and a null local source yields no variable.
		var sourceVar = this.GetVariable(this.IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, this.SourceIndex);
		// A missing variable or a value that does not parse as a Guid leaves the target variable
		// unchanged.
		if (sourceVar is not null && Guid.TryParse(sourceVar.Value, out var uniqueID))
		{
			// The object found must be an IAudibleInstance; any other type leaves the variable
			// unchanged.
			var control = this.GetByUniqueID(uniqueID) as IAudibleInstance;
			if (control is not null)
			{
				switch (this.BackgroundEffectProperty)
				{
					case BackgroundEffectProperty.Name: variable.Set(control.Name); break;
					case BackgroundEffectProperty.Pan: variable.Set(control.Pan); break;
					case BackgroundEffectProperty.Pitch: variable.Set(control.Pitch); break;
					// Position and Length are stored as float milliseconds. For example, a
					// duration of 1.5 seconds becomes 1500.
					case BackgroundEffectProperty.Position: variable.Set((float)control.Position.TotalMilliseconds); break;
					case BackgroundEffectProperty.Length: variable.Set((float)control.Duration.TotalMilliseconds); break;
					case BackgroundEffectProperty.Volume: variable.Set(control.Volume); break;
				}
			}
		}
	}

	/// <summary>
	/// Sets the boolean value the data source represents.
	/// </summary>
	/// <param name="switch">The variable to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public override void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null)
	{
		// The same lookup as SetVariable: a unique ID read from a local or global variable at
		// SourceIndex.
		var sourceVar = this.GetVariable(this.IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, this.SourceIndex);
		if (sourceVar is not null && Guid.TryParse(sourceVar.Value, out var uniqueID))
		{
			var control = this.GetByUniqueID(uniqueID) as IAudibleInstance;
			if (control is not null)
			{
				// Flags not listed here leave the switch holding whatever value it had before the
				// call.
				switch (this.BackgroundEffectFlag)
				{
					case BackgroundEffectFlag.IsFading: @switch = control.IsFading; break;
					case BackgroundEffectFlag.IsLooping: @switch = control.IsLooping; break;
				}
			}
		}
	}
	#endregion

	#region Fields

	private BackgroundEffectFlag backgroundEffectFlag;
	private BackgroundEffectProperty backgroundEffectProperty;
	#endregion
}

#region Usings

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;

using Newtonsoft.Json;


#endregion
namespace BELTEZA.Game.Shared.Models.DataSources;

/// <summary>
/// A class implementing <see cref="DataSource"/> that defines a source for data concerning the game as a whole.
/// </summary>
[JsonTypeRegistry(typeof(GameDataSource), typeof(DataSource))]
public class GameDataSource : DataSource
{
	#region Properties

	/// <inheritdoc cref="GameFlag"/>
	public GameFlag GameFlag
	{
		get => this.gameFlag;
		set => this.UpdateProperty(ref this.gameFlag, value);
	}

	/// <inheritdoc cref="GameProperty"/>
	public GameProperty GameProperty
	{
		get => this.gameProperty;
		set => this.UpdateProperty(ref this.gameProperty, value);
	}

	/// <summary>
	/// Returns the name of the data source type.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Game";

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
	/// <returns>The property name, if possible; otherwise, returns <see langword="null"/>.</returns>
	public override string? GetProperty(bool isVariable = true) => isVariable ? this.GameProperty.GetDescription() : this.GameFlag.GetDescription();

	/// <summary>
	/// Sets the switch to the value the data source represents.
	/// </summary>
	/// <param name="switch">The switch to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public override void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null)
	{
		switch (this.GameFlag)
		{
			// IsRelease is not simply the inverse of IsDebugging; an embedded, non-debugging run
			// sets IsDebugging to false and IsRelease to false as well.
			case GameFlag.IsDebugging: @switch = GameAgent.IsDebugging; break;
			case GameFlag.IsRelease: @switch = !GameAgent.IsDebugging && !GameAgent.IsEmbedded; break;
		}
	}

	/// <summary>
	/// Sets the variable to the value the data source represents.
	/// </summary>
	/// <param name="variable">The variable to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
	{
		switch (this.GameProperty)
		{
			// Enum values not listed here leave the variable unchanged.
			case GameProperty.FPS: variable.Set(GameAgent.FPS); break;
			case GameProperty.Path: variable.Set(GameAgent.Path); break;
			// Each date and time field calls DateTime.Now separately, and uses local time, so
			// reads that cross a boundary, such as midnight, can mix values from two different
			// moments.
			case GameProperty.SystemDateYear: variable.Set(DateTime.Now.Year); break;
			case GameProperty.SystemDateMonth: variable.Set(DateTime.Now.Month); break;
			case GameProperty.SystemDateDay: variable.Set(DateTime.Now.Day); break;
			case GameProperty.SystemTimeHour: variable.Set(DateTime.Now.Hour); break;
			case GameProperty.SystemTimeMinute: variable.Set(DateTime.Now.Minute); break;
			case GameProperty.SystemTimeSecond: variable.Set(DateTime.Now.Second); break;
			// Timing values are stored as float seconds. For example, an interval of 16 ms becomes
			// 0.016.
			case GameProperty.LastElapsedIntervalLogic: variable.Set((float)TimingAgent.LastLogicInterval.TotalSeconds); break;
			case GameProperty.LastElapsedIntervalRender: variable.Set((float)TimingAgent.LastRenderInterval.TotalSeconds); break;
			case GameProperty.ElapsedTotal: variable.Set((float)TimingAgent.TotalTime.TotalSeconds); break;
			case GameProperty.MasterMusicVolume: variable.Set(GameAgent.Audio.MasterMusicVolume); break;
			case GameProperty.MasterSoundEffectVolume: variable.Set(GameAgent.Audio.MasterSoundEffectVolume); break;
		}
	}
	#endregion

	#region Fields

	private GameFlag gameFlag;
	private GameProperty gameProperty;
	#endregion
}

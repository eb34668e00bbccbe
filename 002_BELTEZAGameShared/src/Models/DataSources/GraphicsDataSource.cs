#region Usings

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;

using Newtonsoft.Json;


#endregion
namespace BELTEZA.Game.Shared.Models.DataSources;

/// <summary>
/// A class implementing <see cref="DataSource"/> that defines a source for data concerning the graphics output management subsystem.
/// </summary>
[JsonTypeRegistry(typeof(GraphicsDataSource), typeof(DataSource))]
public class GraphicsDataSource : DataSource
{
	#region Properties

	/// <inheritdoc cref="GraphicsFlag"/>
	public GraphicsFlag GraphicsFlag
	{
		get => this.graphicsFlag;
		set => this.UpdateProperty(ref this.graphicsFlag, value);
	}

	/// <inheritdoc cref="GraphicsProperty"/>
	public GraphicsProperty GraphicsProperty
	{
		get => this.graphicsProperty;
		set => this.UpdateProperty(ref this.graphicsProperty, value);
	}

	/// <summary>
	/// Returns the name of the data source type.
	/// </summary>
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Graphics and Video";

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
	public override string? GetProperty(bool isVariable = true) => (isVariable ? this.GraphicsProperty.GetDescription() : this.GraphicsFlag.GetDescription())!;

	/// <summary>
	/// Sets the switch to the value the data source represents.
	/// </summary>
	/// <param name="switch">The switch to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public override void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null)
	{
		// Flags not listed here leave the switch unchanged.
		switch (this.GraphicsFlag)
		{
			case GraphicsFlag.IsFullscreen: @switch = GameAgent.Graphics.IsFullscreen; break;
			case GraphicsFlag.IsViewportResolutionEnabled: @switch = GameAgent.Graphics.UseViewportResolution; break;
		}
	}

	/// <summary>
	/// Sets the variable to the value the data source represents.
	/// </summary>
	/// <param name="variable">The variable to define.</param>
	/// <param name="localDataSource">The current local data source.</param>
	public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
	{
		// Properties not listed here leave the variable unchanged.
		switch (this.GraphicsProperty)
		{
			case GraphicsProperty.ResolutionWidth: variable.Set(GameAgent.Graphics.Resolution.Width); break;
			case GraphicsProperty.ResolutionHeight: variable.Set(GameAgent.Graphics.Resolution.Height); break;
			// Viewport values come from ViewportResolution, whether or not UseViewportResolution
			// is enabled.
			case GraphicsProperty.ViewportResolutionWidth: variable.Set(GameAgent.Graphics.ViewportResolution.Width); break;
			case GraphicsProperty.ViewportResolutionHeight: variable.Set(GameAgent.Graphics.ViewportResolution.Height); break;
			case GraphicsProperty.ViewportResolutionX: variable.Set(GameAgent.Graphics.ViewportResolution.X); break;
			case GraphicsProperty.ViewportResolutionY: variable.Set(GameAgent.Graphics.ViewportResolution.Y); break;
			// Screen values come from ActiveScreenResolution, which is a separate source from
			// Resolution.
			case GraphicsProperty.ScreenResolutionWidth: variable.Set(GameAgent.Graphics.ActiveScreenResolution.Width); break;
			case GraphicsProperty.ScreenResolutionHeight: variable.Set(GameAgent.Graphics.ActiveScreenResolution.Height); break;
		}
	}
	#endregion

	#region Fields

	private GraphicsFlag graphicsFlag;
	private GraphicsProperty graphicsProperty;
	#endregion
}

/*
 * Holds the game's content collections and its global data in one object, with every property
 * created empty at construction so a fresh instance starts with no null collections. Concrete
 * subclasses must supply Initialize, which is the only behaviour the class declares.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Database.Animations;
using BELTEZA.Game.Shared.Models.Database.Projections;
using BELTEZA.Game.Shared.Models.Database.System;
using BELTEZA.Game.Shared.Models.Database.UserInterfaces;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Database;

public abstract class GameDatabase
{
	#region Constants

	/// <summary>
	/// Fixed file name for the database JSON file.
	/// </summary>
	public const string DatabaseFilename = "Database.json";

	#endregion

	#region Properties

	/// <summary>
	/// Each collection has a public setter, so a caller or deserializer can replace a whole
	/// collection, including with null.
	/// </summary>
	public AnimationDatabase Animations { get; set; } = new();

	public FontFamilyDatabase FontFamilies { get; set; } = new();

	public FunctionDatabase Functions { get; set; } = new();

	/// <summary>
	/// Gets storage pertaining to global game variables.
	/// </summary>
	public Data Globals { get; set; } = new();

	public ProjectionDatabase Projections { get; set; } = new();

	public ScriptDatabase Scripts { get; set; } = new();

	public SpriteLayerDatabase SpriteLayers { get; set; } = new();

	public UserInterfaceDatabase UserInterfaces { get; set; } = new();
	public VirtualKeyMappingDatabase VirtualKeyMapping { get; set; } = new();

	#endregion

	#region Methods

	/// <summary>
	/// Abstract, so each concrete database decides how its collections are set up.
	/// </summary>
	public abstract void Initialize();

	#endregion
}

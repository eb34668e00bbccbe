using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded;

public partial class MapEditorParameters
{
	public MapEditorLayerOperation BaseLayerOperation { get; set; }

	public MapLayer BaseMapLayer { get; set; }

	/// <summary>
	/// Point where the camera is focused.
	/// </summary>
	public Vector3D CameraFocalPoint { get; set; }

	public bool Is2D { get; set; } = true;

	/// <summary>
	/// Is3D is stored in Is2D and is always its opposite, so there is only one flag to keep in
	/// sync.
	/// </summary>
	public bool Is3D
	{
		get => !Is2D;
		set => Is2D = !value;
	}

	public MapEditorLayerOperation LowerLayerOperation { get; set; }

	public MapLayer LowerMapLayer { get; set; }

	public Map Map { get; set; }

	/// <summary>
	/// Hover point.
	/// of where the pointer is hovering each map tile, where the origin
	/// is the map tile where the pointer is hovering. Values between 0 and 1. e.g. (0.5, 1)
	/// would be a pointer hovering the bottom middle of a map tile.
	/// </summary>
	public Point2D Pointer { get; set; }

	public OptionParameters Options { get; private set; } = new OptionParameters();

	public SelectionParameters Selection { get; private set; } = new SelectionParameters();

	public Vector3D Rotation { get; set; }

	/// <summary>
	/// Zoom starts at 0, so every tile size stays 0 until Zoom is set.
	/// </summary>
	private float zoom = 0.0f;

	public float Zoom
	{
		get => zoom;
		set
		{
			// Setting Zoom recomputes the cached tile sizes. For example, if Tile.Dimension were
			// 32, a zoom of 1.5 would give TileDimension 48.0 and TileDimensionAsInteger 48.
			zoom = value;
			TileDimension = (float)(Tile.Dimension * zoom);
			// The integer sizes come from a cast, which truncates: 47.9 becomes 47.
			TileDimensionAsInteger = (int)TileDimension;
			TileComponentDimension = (float)(Tile.ComponentDimension * zoom);
			TileComponentDimensionAsInteger = (int)TileComponentDimension;
		}
	}

	public float TileComponentDimension { get; private set; }

	public int TileComponentDimensionAsInteger { get; private set; }

	public float TileDimension { get; private set; }

	public int TileDimensionAsInteger { get; private set; }

	public MapEditorLayerOperation UpperLayerOperation { get; set; }

	public MapLayer UpperMapLayer { get; set; }

	/// <summary>
	/// Defines viewable section of the map layer in world coordinates.
	/// </summary>
	public Rectangle2D Viewport { get; set; }

	public MapEditorParameters()
	{

	}

	/// <summary>
	/// Copy constructor.
	/// </summary>
	/// <param name="parameters">Parameter object to be copied within a new instance.</param>
	public MapEditorParameters(MapEditorParameters parameters)
	{
		// Options gets a new, separate copy. Selection and the three layer and layer-operation
		// pairs are not copied, so the copy starts with an empty selection. Map is shared with the
		// source.
		CameraFocalPoint = parameters.CameraFocalPoint;
		Is2D = parameters.Is2D;
		Map = parameters.Map;
		Pointer = parameters.Pointer;
		Options = new OptionParameters(parameters.Options);
		Rotation = parameters.Rotation;
		Viewport = parameters.Viewport;
		// Zoom is assigned through its setter so that the cached tile sizes are recomputed for the
		// copy.
		Zoom = parameters.Zoom;
	}
}

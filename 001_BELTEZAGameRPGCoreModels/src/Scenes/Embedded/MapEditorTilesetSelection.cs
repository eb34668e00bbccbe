using System.Collections.Generic;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded;

public class MapEditorTilesetSelection : Observable
{
	/// <summary>
	/// Each background colour is paired by index with the foreground colour at the same position in
	/// NumericForegroundColorPalette. Both arrays have 13 entries and must keep the same length.
	/// </summary>
	public static readonly Color[] NumericBackgroundColorPalette =
	[
		new Color(183, 28, 28),
		new Color(233, 30, 99),
		new Color(156, 39, 176),
		new Color(103, 58, 183),
		new Color(30, 136, 229),
		new Color(0, 172, 193),
		new Color(0, 121, 107),
		new Color(76, 175, 80),
		new Color(255, 234, 0),
		new Color(255, 87, 34),
		new Color(121, 85, 72),
		new Color(96, 125, 139),
		new Color(0, 0, 0)
	];

	/// <summary>
	/// Palette of foreground colors matching each background color.
	/// </summary>
	public static readonly Color[] NumericForegroundColorPalette =
	[
		Color.White,
		Color.White,
		Color.White,
		Color.White,
		Color.White,
		Color.White,
		Color.White,
		Color.White,
		Color.Black,
		Color.White,
		Color.White,
		Color.White,
		Color.White
	];

	/// <summary>
	/// Selection matrix.
	/// </summary>
	private Point2D[,] selection;

	/// <summary>
	/// Tileset for the entire selection.
	/// </summary>
	private TilesetDetails tileset;

	private TilesetDetails[,] userSelectedTilesets = null;

	/// <summary>
	/// Tileset for a particular tile.
	/// </summary>
	public KeyValuePair<TilesetDetails, Point2D> this[int x, int y] => new KeyValuePair<TilesetDetails, Point2D>(Tileset ?? UserSelectedTilesets[x, y], Selection[x, y]);

	private bool isHeightSelection = false;

	/// <summary>
	/// Height, region and shape selections exclude each other. Setting one to true clears the other
	/// two and also clears Tileset.
	/// </summary>
	public bool IsHeightSelection
	{
		get => isHeightSelection;
		set
		{
			isHeightSelection = value;
			if (value)
			{
				// The other flags are set through their properties, but assigning false does not
				// cascade further, so the chain of setters ends here.
				IsRegionSelection = IsShapeSelection = false;
				Tileset = null;
			}
		}
	}

	private bool isRegionSelection = false;

	public bool IsRegionSelection
	{
		get => isRegionSelection;
		set
		{
			isRegionSelection = value;
			if (value)
			{
				IsHeightSelection = IsShapeSelection = false;
				Tileset = null;
			}
		}
	}

	private bool isShapeSelection = false;

	public bool IsShapeSelection
	{
		get => isShapeSelection;
		set
		{
			isShapeSelection = value;
			if (value)
			{
				IsHeightSelection = IsRegionSelection = false;
				Tileset = null;
			}
		}
	}

	/// <summary>
	/// This is true when a tileset is set for the whole selection or when per-tile tilesets are
	/// present.
	/// </summary>
	public bool IsTilesetSelection => Tileset is not null || UserSelectedTilesets is not null;

	/// <summary>
	/// Selection matrix where each element represents a relative position selected on the original tileset. if no tileset is set, base 0 is assumed. 
	/// </summary>
	public Point2D[,] Selection
	{
		get => selection;
		set => UpdateProperty(ref selection, value);
	}

	/// <summary>
	/// Tileset for the entire selection.
	/// Will be the same for all tiles.
	/// </summary>
	public TilesetDetails Tileset
	{
		get => tileset;
		set
		{
			// Mode flags are cleared only when the tileset actually changes to a non-null value.
			// Assigning null leaves them as they are.
			if (UpdateProperty(ref tileset, value))
			{
				if (tileset is not null)
				{
					IsHeightSelection = false;
					IsRegionSelection = false;
					IsShapeSelection = false;
				}
			}
		}
	}

	/// <summary>
	/// Tileset that changes by each selected tile.
	/// Tilesets are stored into a matrix which reflects the positions of each selected tile.
	/// </summary>
	public TilesetDetails[,] UserSelectedTilesets
	{
		get => userSelectedTilesets;
		set => UpdateProperty(ref userSelectedTilesets, value);
	}

	/// <summary>
	/// Width of the selection.
	/// </summary>
	public int Width => Selection?.GetLength(0) ?? 0;

	/// <summary>
	/// Height of the selection.
	/// </summary>
	public int Height => Selection?.GetLength(1) ?? 0;
}

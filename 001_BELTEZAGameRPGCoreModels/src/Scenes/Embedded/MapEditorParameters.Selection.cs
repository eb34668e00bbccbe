/*
 * Holds the map editor's current selection state: start and end points, a grabbed object, flags
 * for which kinds of item are being selected, the doodad being edited and the tileset selection.
 */
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded;

public partial class MapEditorParameters
{
	/// <summary>
	/// Selection parameters.
	/// </summary>
	public class SelectionParameters
	{
		/// <summary>
		/// Doodad currently being edited.
		/// </summary>
		public Doodad Doodad { get; set; }

		/// <summary>
		/// End point of the selection.
		/// </summary>
		public Vector3D? End { get; set; }

		/// <summary>
		/// Typed as object, so it can hold any kind of grabbed item.
		/// </summary>
		public object GrabbedObject { get; set; }

		public bool IsSelectingBattleEncounterRegions { get; set; }

		public bool IsSelectingBattleFocalPoints { get; set; }

		public bool IsSelectingEntities { get; set; }

		public bool IsSelectingLights { get; set; }

		public bool IsSelectingTiles { get; set; }

		public Vector3D? Start { get; set; }

		/// <summary>
		/// Tileset that is currently selected.
		/// </summary>
		public MapEditorTilesetSelection Tiles { get; set; }

		internal SelectionParameters()
		{

		}

		/// <summary>
		/// Copies each property. Tiles and GrabbedObject are references, so the copy and the source
		/// share the same tileset selection and grabbed instance.
		/// </summary>
		internal SelectionParameters(SelectionParameters parameters)
		{
			Doodad = parameters.Doodad;
			End = parameters.End;
			GrabbedObject = parameters.GrabbedObject;
			IsSelectingBattleEncounterRegions = parameters.IsSelectingBattleEncounterRegions;
			IsSelectingBattleFocalPoints = parameters.IsSelectingBattleFocalPoints;
			IsSelectingEntities = parameters.IsSelectingEntities;
			IsSelectingLights = parameters.IsSelectingLights;
			IsSelectingTiles = parameters.IsSelectingTiles;
			Start = parameters.Start;
			Tiles = parameters.Tiles;
		}
	}
}

/*
 * Holds the map editor's display options: which overlays are visible, the alpha mask of each
 * overlay, the layer boundary border and the context mode. A second constructor copies the options
 * from another instance.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded;

public partial class MapEditorParameters
{
	/// <summary>
	/// Option parameters.
	/// </summary>
	public class OptionParameters
	{
		public bool IsAdvancedMode { get; set; }

		/// <summary>
		/// The alpha masks default to 1.0, except the two layer assist masks, which default to
		/// 0.25.
		/// </summary>
		public float BattleEncounterRegionsAlphaMask { get; set; } = 1.0f;

		public float BattleFocalPointAlphaMask { get; set; } = 1.0f;

		/// <summary>
		/// The border defaults to transparent white with a thickness of 0.
		/// </summary>
		public Color BoundariesBorderColor { get; set; } = Color.TransparentWhite;

		public int BoundariesBorderThickness { get; set; }

		public bool AreBattleEncountersVisible { get; set; }

		public bool AreCollisionsVisible { get; set; }

		public MapEditorContextMode ContextMode { get; set; }

		public float EntityAlphaMask { get; set; } = 1.0f;

		public float HeightAlphaMask { get; set; } = 1.0f;

		public bool IsHeightVisible { get; set; }

		public bool IsGridVisible { get; set; }

		public bool IsLayerAssistModeEnabled { get; set; }

		public float LayerAssistLowerLayerAlphaMask { get; set; } = 0.25f;

		public float LayerAssistUpperLayerAlphaMask { get; set; } = 0.25f;

		public float LightAlphaMask { get; set; } = 1.0f;

		/// <summary>
		/// Object placement is the only toggle that defaults to true; every other bool starts
		/// false.
		/// </summary>
		public bool IsObjectPlacementLockedToGrid { get; set; } = true;

		public float RegionAlphaMask { get; set; } = 1.0f;

		public bool IsRegionVisible { get; set; }

		public bool IsShapeVisible { get; set; }

		public float ShapeAlphaMask { get; set; } = 1.0f;

		/// <summary>
		/// Both constructors are internal, so only this assembly can create instances, for example
		/// MapEditorParameters through its Options initializer and copy constructor.
		/// </summary>
		internal OptionParameters()
		{

		}

		/// <summary>
		/// Copies each property one at a time. A property added to this class must also be added
		/// here, or copies get its default value.
		/// </summary>
		internal OptionParameters(OptionParameters parameters)
		{
			AreBattleEncountersVisible = parameters.AreBattleEncountersVisible;
			AreCollisionsVisible = parameters.AreCollisionsVisible;
			BattleEncounterRegionsAlphaMask = parameters.BattleEncounterRegionsAlphaMask;
			BattleFocalPointAlphaMask = parameters.BattleFocalPointAlphaMask;
			BoundariesBorderColor = parameters.BoundariesBorderColor;
			BoundariesBorderThickness = parameters.BoundariesBorderThickness;
			ContextMode = parameters.ContextMode;
			EntityAlphaMask = parameters.EntityAlphaMask;
			HeightAlphaMask = parameters.HeightAlphaMask;
			IsAdvancedMode = parameters.IsAdvancedMode;
			IsObjectPlacementLockedToGrid = parameters.IsObjectPlacementLockedToGrid;
			IsGridVisible = parameters.IsGridVisible;
			IsHeightVisible = parameters.IsHeightVisible;
			IsLayerAssistModeEnabled = parameters.IsLayerAssistModeEnabled;
			IsRegionVisible = parameters.IsRegionVisible;
			IsShapeVisible = parameters.IsShapeVisible;
			LayerAssistLowerLayerAlphaMask = parameters.LayerAssistLowerLayerAlphaMask;
			LayerAssistUpperLayerAlphaMask = parameters.LayerAssistUpperLayerAlphaMask;
			LightAlphaMask = parameters.LightAlphaMask;
			RegionAlphaMask = parameters.RegionAlphaMask;
			ShapeAlphaMask = parameters.ShapeAlphaMask;
		}
	}
}

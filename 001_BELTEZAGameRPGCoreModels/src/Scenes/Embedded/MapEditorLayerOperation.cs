/*
 * Records one map editor edit and applies it to a Map. The edit is either a batch of tile writes
 * on one layer or the addition or removal of a single map object: a battle focal point, doodad,
 * entity, entity reference, encounter region or light. GetUndoStep builds the inverse operation.
 * For tile edits it reads the layer's current tiles, so it has to run before Apply to capture the
 * tiles that Apply overwrites. For object edits it reuses the same objects and swaps Add with
 * Remove.
 */
using System.Collections.Generic;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded;

public class MapEditorLayerOperation
{
	/// <summary>
	/// Battle focal point position on the map.
	/// </summary>
	public Vector3D? BattleFocalPoint { get; set; }

	public DoodadReference DoodadReference { get; set; }
	public EncounterRegion EncounterRegion { get; set; }

	public RPGEntity Entity { get; set; }

	public EntityReference EntityReference { get; set; }

	/// <summary>
	/// Tiles writes every entry of Tiles into Layer, while Add and Remove act on one object field
	/// and ignore Tiles and Layer.
	/// </summary>
	public enum OperationMode
	{
		Tiles,
		Add,
		Remove
	}

	/// <summary>
	/// The map layer where this operation takes place.
	/// </summary>
	public MapLayer Layer { get; set; }

	/// <summary>
	/// Mode to be applied.
	/// </summary>
	public OperationMode Operation { get; set; } = OperationMode.Tiles;

	public LightDefinition LightDefinition { get; set; }

	/// <summary>
	/// Tiles affected.
	/// </summary>
	public Dictionary<Point2D, Tile> Tiles { get; } = [];

	public void Apply(Map map)
	{
		// In tile mode the map is only used to check that Layer belongs to it, and the writes go
		// straight to Layer.
		if (Operation == OperationMode.Tiles)
		{
			if (!map.Layers.ContainsItem(Layer))
			{
				return;
			}

			foreach (KeyValuePair<Point2D, Tile> tile in Tiles)
			{
				Layer.Set(tile.Key.X, tile.Key.Y, tile.Value);
			}
		}
		else
		{
			// Only the first non-null object field is used, checked in this order: focal point,
			// doodad, entity, entity reference, encounter region, light. Any further fields are
			// ignored, and if all are null nothing changes.
			if (BattleFocalPoint.HasValue)
			{
				if (Operation == OperationMode.Add)
				{
					map.BattleFocalPoints.Add(BattleFocalPoint.Value);
				}
				else if (Operation == OperationMode.Remove)
				{
					// Focal points are matched by value equality and only the first match is
					// removed. Doodads, entities, references, encounters and lights are matched by
					// ID below, also first match only.
					for (int i = 0; i < map.BattleFocalPoints.Count; i++)
					{
						Vector3D reference = map.BattleFocalPoints[i];
						if (reference.Equals(BattleFocalPoint.Value))
						{
							map.BattleFocalPoints.RemoveAt(i);
							break;
						}
					}
				}
			}
			else if (DoodadReference is not null)
			{
				if (Operation == OperationMode.Add)
				{
					map.Doodads.Add(DoodadReference);
				}
				else if (Operation == OperationMode.Remove)
				{
					for (int i = 0; i < map.Doodads.Count; i++)
					{
						if (map.Doodads[i].ID == DoodadReference.ID)
						{
							map.Doodads.Remove(map.Doodads[i]);
							break;
						}
					}
				}
			}
			else if (Entity is not null)
			{
				if (Operation == OperationMode.Add)
				{
					map.Entities.Add(Entity);
				}
				else if (Operation == OperationMode.Remove)
				{
					for (int i = 0; i < map.Entities.Count; i++)
					{
						if (map.Entities[i].ID == Entity.ID)
						{
							map.Entities.Remove(map.Entities[i]);
							break;
						}
					}
				}
			}
			else if (EntityReference is not null)
			{
				if (Operation == OperationMode.Add)
				{
					map.EntityReferences.Add(EntityReference);
				}
				else if (Operation == OperationMode.Remove)
				{
					for (int i = 0; i < map.EntityReferences.Count; i++)
					{
						if (map.EntityReferences[i].ID == EntityReference.ID)
						{
							map.EntityReferences.Remove(map.EntityReferences[i]);
							break;
						}
					}
				}
			}
			else if (EncounterRegion is not null)
			{
				if (Operation == OperationMode.Add)
				{
					map.Encounters.Add(EncounterRegion);
				}
				else if (Operation == OperationMode.Remove)
				{
					for (int i = 0; i < map.Encounters.Count; i++)
					{
						if (map.Encounters[i].ID == EncounterRegion.ID)
						{
							map.Encounters.Remove(map.Encounters[i]);
							break;
						}
					}
				}
			}
			else if (LightDefinition is not null)
			{
				if (Operation == OperationMode.Add)
				{
					map.Lights.Add(LightDefinition);
				}
				else if (Operation == OperationMode.Remove)
				{
					for (int i = 0; i < map.Lights.Count; i++)
					{
						if (map.Lights[i].ID == LightDefinition.ID)
						{
							map.Lights.Remove(map.Lights[i]);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null if Layer is not part of the map. In tile mode with a null Layer it returns an
	/// operation that has no tiles and no layer.
	/// </summary>
	public MapEditorLayerOperation GetUndoStep(Map map)
	{
		MapEditorLayerOperation mapEditorLayerOperation = new MapEditorLayerOperation();
		if (Operation == OperationMode.Tiles)
		{
			if (Layer is not null)
			{
				if (!map.Layers.ContainsItem(Layer))
				{
					return null;
				}

				mapEditorLayerOperation.Layer = Layer;
				foreach (KeyValuePair<Point2D, Tile> tile in Tiles)
				{
					// Each key this operation will write is stored with Duplicate() of the tile
					// currently at that position, so applying the result writes the earlier tiles
					// back.
					mapEditorLayerOperation.Tiles.Add(tile.Key, Layer.Get(tile.Key.X, tile.Key.Y).Duplicate());
				}
			}
		}
		else
		{
			// Every object field is copied, so the undo step selects the same object that Apply
			// picks with its null checks.
			mapEditorLayerOperation.BattleFocalPoint = BattleFocalPoint;
			mapEditorLayerOperation.DoodadReference = DoodadReference;
			mapEditorLayerOperation.EncounterRegion = EncounterRegion;
			mapEditorLayerOperation.Entity = Entity;
			mapEditorLayerOperation.EntityReference = EntityReference;
			mapEditorLayerOperation.LightDefinition = LightDefinition;

			// Add becomes Remove and Remove becomes Add. For example, undoing the addition of an
			// entity with ID 5 removes the first entity with ID 5.
			if (Operation == OperationMode.Add)
			{
				mapEditorLayerOperation.Operation = OperationMode.Remove;
			}
			else
			{
				mapEditorLayerOperation.Operation = OperationMode.Add;
			}
		}

		return mapEditorLayerOperation;
	}
}

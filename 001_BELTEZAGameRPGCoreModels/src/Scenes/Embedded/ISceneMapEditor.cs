/*
 * Declares what a map editor scene must answer about the point under the pointer for each kind of
 * map content: battle encounter regions and focal points, doodads, entities, lights, tile
 * coordinates and vehicles. Every query and Update takes a MapEditorParameters, so the caller
 * passes the editor state into each call. Methods returning a nullable Vector3D may give no
 * position at all.
 */
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Maps;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded
{
    public interface ISceneMapEditor : ISceneEmbedded
    {
        int ViewContext { get; set; }

        List<EncounterRegion> GetBattleEncounterRegionsAtPointer(MapEditorParameters parameters);
        List<Vector3D> GetBattleFocalPointsAtPointer(MapEditorParameters parameters);
        List<DoodadReference> GetDoodadsAtPointer(MapEditorParameters parameters);
        /// <summary>
        /// Takes the doodad being placed as well as the parameters, and returns null when no
        /// placement position applies.
        /// </summary>
        Vector3D? GetDoodadPlacementPosition(MapEditorParameters parameters, Doodad doodad);
        List<RPGEntity> GetEntitiesAtPointer(MapEditorParameters parameters);
        List<EntityReference> GetEntityReferencesAtPointer(MapEditorParameters parameters);
        List<LightDefinition> GetLightsAtPointer(MapEditorParameters parameters);
        Vector3D? GetTileCoordinatePointerLocation(MapEditorParameters parameters);
        List<VehicleConfiguration> GetVehiclesAtPointer(MapEditorParameters parameters);
        void Update(MapEditorParameters parameters);
        void UpdateResources();
    }

    public enum MapEditorContextMode
    {
        Tile,
        Entity,
        Doodad,
        Lighting,
        Battle
    }
}

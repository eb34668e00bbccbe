/*
 * Draws a 2D view of a tile map for an editor into an off-screen target and answers which map
 * objects lie under the pointer or a drag selection. Callers pass MapEditorParameters through
 * Update and ask for a texture reload through UpdateResources, both under SyncObject. Render takes
 * those parameters once, refreshes resolution, fonts and textures, keeps a copy in
 * LastRenderingParameters, draws with Render2D and streams the frame to RenderCallback. Drawing
 * and hit testing turn tile coordinates into pixels with the same GetRenderingBoundariesFor2D
 * math, and both fill the shared Textures cache lazily. Only the 2D path is handled.
 */
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded
{
    /// <summary>
    /// Represents an runtime embedded map editor.
    /// </summary>
    public class SceneMapEditor : SceneEmbedded, ISceneMapEditor
    {
        #region Properties

        /// <summary>
        /// Gets the default battle focal point image path to use.
        /// </summary>
        private const string BattleFocalPointImagePath = "Battle-FocalPoint.png";

        /// <summary>
        /// Gets the amount of strokes to use when rendering circles.
        /// </summary>
        private const int CircleStrokes = 16;

        /// <summary>
        /// Gets a value indicating whether or not the scene is sealed.
        /// </summary>
        public bool IsSealed => true;
        /// <summary>
        /// Both services are get-only, so they are set only here in the constructor, from the
        /// singletons registered with GameAgent.Composer.
        /// </summary>
        public override IMessageSpanBuilder MessageSpanBuilder { get; }
        public override IUserInterfaceController UserInterfaceController { get; }

        /// <summary>
        /// Gets the camera for the scene.
        /// </summary>
        public override Camera Camera { get; } = new Camera();

        /// <summary>
        /// Gets the active rendering context.
        /// </summary>
        public int ViewContext { get; set; }

        /// <summary>
        /// Gets the default party start position image path to use.
        /// </summary>
        private const string PartyStartPositionImagePath = "Party-StartPosition.png";

        /// <summary>
        /// Gets the default shapes tileset to use.
        /// </summary>
        private const string ShapesTilesetImagePath = "Tileset-Shapes.png";

        /// <summary>
        /// Gets the texture used to mark battle focal points.
        /// </summary>
        private TextureResource BattleFocalPointTexture { get; }
        /// <summary>
        /// Gets the embedded font to use.
        /// </summary>
        private Font EmbeddedFont { get; set; }

        /// <summary>
        /// Gets the rendered texture show what font should look like.
        /// </summary>
        private FontResource EmbeddedFontResource { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not the resources of the scene require invalidation.
        /// </summary>
        private bool IsResourceInvalidationRequested { get; set; }

        /// <summary>
        /// Gets the last rendering parameters.
        /// </summary>
        private MapEditorParameters LastRenderingParameters { get; set; }

        /// <summary>
        /// Gets the numeric embedded font to use.
        /// </summary>
        private Font NumericEmbeddedFont { get; set; }

        /// <summary>
        /// Gets the rendered texture show what numeric font should look like.
        /// </summary>
        private FontResource NumericEmbeddedFontResource { get; set; }

        /// <summary>
        /// Gets the numeric outline embedded font to use.
        /// </summary>
        private Font NumericOutlineEmbeddedFont { get; set; }

        /// <summary>
        /// Gets the rendered texture show what numeric outline font should look like.
        /// </summary>
        private FontResource NumericOutlineEmbeddedFontResource { get; set; }

        /// <summary>
        /// Gets the texture used to mark the party start position.
        /// </summary>
        private TextureResource PartyStartTexture { get; }

        /// <summary>
        /// Gets the parameters to use for rendering.
        /// </summary>
        private MapEditorParameters RenderingParameters { get; set; }

        /// <summary>
        /// Gets the texture holding the tile shapes.
        /// </summary>
        private TextureResource ShapesTexture { get; }

        /// <summary>
        /// Gets the tileset details for the current slot ID.
        /// </summary>
        private KeyValuePair<TilesetDetails, TextureResource>[] TilesetDetails { get; set; } = new KeyValuePair<TilesetDetails, TextureResource>[0];

        /// <summary>
        /// Gets or sets the loaded textures to use during rendering.
        /// </summary>
        private Dictionary<string, TextureResource> Textures { get; } = new Dictionary<string, TextureResource>();

        #endregion

        #region Methods

        /// <summary>
        /// Builds the first fonts from a default MapEditorParameters. GenerateFonts does nothing if
        /// that object's TileDimension is 0, and PumpRenderingParameterDetails rebuilds the fonts
        /// on the first render anyway, because LastRenderingParameters starts out null.
        /// </summary>
        public SceneMapEditor()
        {
            MessageSpanBuilder = GameAgent.Composer.GetSingleton<IMessageSpanBuilder>();
            UserInterfaceController = GameAgent.Composer.GetSingleton<IUserInterfaceController>();
            GenerateFonts(new MapEditorParameters());
            // The three marker textures come from embedded images and are wrapped in
            // GeneratedTextureResource. They are kept outside the Textures cache, so neither
            // ReloadMapResources nor the cache loop in Destroy disposes them.
            BattleFocalPointTexture = new GeneratedTextureResource(GameAgent.Resources.GetTexture(EmbeddedResourceExtensions.GetEmbeddedResource(BattleFocalPointImagePath)));
            PartyStartTexture = new GeneratedTextureResource(GameAgent.Resources.GetTexture(EmbeddedResourceExtensions.GetEmbeddedResource(PartyStartPositionImagePath)));
            ShapesTexture = new GeneratedTextureResource(GameAgent.Resources.GetTexture(EmbeddedResourceExtensions.GetEmbeddedResource(ShapesTilesetImagePath)));
        }

        /// <summary>
        /// Destroys the instance.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            EmbeddedFontResource?.Dispose();
            // Dropping TilesetDetails removes only the slot-to-texture pairs. The textures those
            // pairs point to are disposed by the Textures loop below, because ReloadMapResources
            // put every tileset texture into that cache.
            TilesetDetails = null;

            // Disposes every cached texture, including the sprite textures that drawing and hit
            // tests add on demand, and then empties the cache.
            foreach (var entry in Textures)
                entry.Value?.Dispose();
            Textures.Clear();
        }

        /// <summary>
        /// Gets the battle encounter regions around the pointer.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The results of the query.</returns>
        public List<EncounterRegion> GetBattleEncounterRegionsAtPointer(MapEditorParameters parameters)
        {
            var result = new List<EncounterRegion>();

            // Any exception in the try is swallowed and the list gathered so far is returned, so
            // callers get a partial or empty list rather than an error. The other hit-test methods
            // handle exceptions the same way.
            try
            {
                if (parameters?.Map == null)
                    return result;

                // Only the 2D view is queried. For any other view the empty list is returned.
                if (parameters.Is2D)
                {
                    // Only the start indices and pixel offsets are used here. The end indices are
                    // ignored, so encounters outside the visible window are still tested.
                    var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);

                    // The encounters are read from LastRenderingParameters, the copy taken by the
                    // last Render, while the pixel math uses the parameters passed in. Before the
                    // first render that copy is null, the access throws, and the empty list comes
                    // back.
                    foreach (var encounter in LastRenderingParameters.Map.Encounters)
                    {
                        // Region X and Y are tile coordinates, with Y standing for map Z. Example:
                        // region X 5 with startX 3, TileDimension 32 and xOffset 8 gives screenX
                        // (5 - 3) * 32 - 8 = 56.
                        var screenX = (encounter.Region.X - startX) * parameters.TileDimension - xOffset;
                        var screenY = (encounter.Region.Y - startZ) * parameters.TileDimension - zOffset;
                        var dimensionX = screenX + encounter.Region.Width * parameters.TileDimension;
                        var dimensionY = screenY + encounter.Region.Height * parameters.TileDimension;

                        // The left, top and right edges count as inside and the bottom edge does
                        // not. Only the pointer is tested here; the drag selection is not
                        // consulted.
                        if (parameters.Pointer.X >= screenX && parameters.Pointer.Y >= screenY && parameters.Pointer.X <= dimensionX && parameters.Pointer.Y < dimensionY)
                            result.Add(encounter);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Gets the battle focal points around the pointer.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The results of the query.</returns>
        public List<Vector3D> GetBattleFocalPointsAtPointer(MapEditorParameters parameters)
        {
            var result = new List<Vector3D>();

            try
            {
                if (parameters?.Map == null)
                    return result;

                if (parameters.Is2D)
                {
                    var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                    // The selection rectangle lets a drag pick up every focal point whose
                    // tile-sized box it overlaps, in addition to the one under the pointer.
                    var selectionRectangle = GetSelectionRectangle2D(parameters);

                    foreach (var focalPoint in LastRenderingParameters.Map.BattleFocalPoints)
                    {
                        var screenX = (focalPoint.X - startX) * parameters.TileDimension - xOffset;
                        var screenY = (focalPoint.Z - startZ) * parameters.TileDimension - zOffset;
                        // Each focal point covers one TileDimension square whose top-left corner
                        // is the focal point's position. This is the same square
                        // RenderBattleFocalPoints2D draws its marker into.
                        var intersectionRectangle = new Rectangle2D((int)screenX, (int)screenY, (int)parameters.TileDimension, (int)parameters.TileDimension);

                        if (intersectionRectangle.IsInside(parameters.Pointer) || (selectionRectangle != null && selectionRectangle.Value.IsIntersecting(intersectionRectangle)))
                            result.Add(focalPoint);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Gets doodads at the pointer.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The results of the query.</returns>
        public List<DoodadReference> GetDoodadsAtPointer(MapEditorParameters parameters)
        {
            var result = new List<DoodadReference>();

            try
            {
                if (parameters?.Map == null)
                    return result;

                if (parameters.Is2D)
                {
                    var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                    var selectionRectangle = GetSelectionRectangle2D(parameters);
                    if (selectionRectangle != null)
                    {
                        // When the selection start and end are the same point, the rectangle
                        // shrinks to one pixel at its top-left corner. A click then picks only the
                        // doodads covering that pixel, not every doodad touching the whole tile.
                        if (parameters.Selection.Start.Equals(parameters.Selection.End))
                            selectionRectangle = new Rectangle2D(selectionRectangle.Value.X, selectionRectangle.Value.Y, 1, 1);
                    }

                    foreach (var doodad in LastRenderingParameters.Map.Doodads)
                    {
                        // The reference stores an index into the doodad database. GetDoodad
                        // accepts a null entry and returns null for it, which leaves the
                        // tile-sized fallbacks below in effect.
                        var database = RPGAgent.Database.Doodads.GetValueAtIndexOrDefault(doodad.Doodad);
                        var characterModel = GetDoodad(database);
                        if (!string.IsNullOrEmpty(characterModel?.Name) && characterModel.IsSprite)
                        {
                            // The texture is registered here as well, so hit tests can fill the
                            // cache before the doodad is first drawn.
                            if (!Textures.ContainsKey(characterModel.Name))
                                Textures.Add(characterModel.Name, new TextureResource(characterModel.Name));
                        }

                        var w = parameters.TileDimension;
                        // The hit box is the scaled, zoomed frame size, but never more than one
                        // tile. Example: frame width 48, scale 1, zoom 1 and TileDimension 32
                        // gives Math.Min(32, 48) = 32. With no model the nullable product is null,
                        // so TileDimension * Zoom is used instead.
                        var adjustedWidth = Math.Min(w, (characterModel?.SpriteFrameWidth * characterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom);
                        var h = parameters.TileDimension;
                        var adjustedHeight = Math.Min(h, (characterModel?.SpriteFrameHeight * characterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom);
                        // A non-sprite model with a zero frame size would leave an empty box, so
                        // it is widened to one tile and can still be clicked. Sprites keep a zero
                        // size.
                        if (adjustedWidth == 0 && characterModel?.IsSprite != true)
                            adjustedWidth = parameters.TileDimension;
                        if (adjustedHeight == 0 && characterModel?.IsSprite != true)
                            adjustedHeight = parameters.TileDimension;

                        var screenX = (doodad.Position.X - startX) * parameters.TileDimension - xOffset;
                        var screenY = (doodad.Position.Z - startZ) * parameters.TileDimension - zOffset;
                        // The box is centred horizontally on the point TileComponentDimension to
                        // the right of the tile's left edge. Its bottom sits
                        // TileComponentDimension below the tile's top edge, which is the anchor
                        // RenderDoodads2D uses for sprites.
                        screenX = MathF.Floor(screenX - adjustedWidth / 2 + parameters.TileComponentDimension);
                        screenY = MathF.Floor(screenY - adjustedHeight + parameters.TileComponentDimension);
                        var intersectionRectangle = new Rectangle2D((int)screenX, (int)screenY, (int)adjustedWidth, (int)adjustedHeight);

                        if (intersectionRectangle.IsInside(parameters.Pointer) || (selectionRectangle != null && selectionRectangle.Value.IsIntersecting(intersectionRectangle)))
                            result.Add(doodad);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Gets the position where a doodad should be placed based on the supplied parameters.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="doodad">The doodad to use.</param>
        /// <returns>The resulting coordinates.</returns>
        public Vector3D? GetDoodadPlacementPosition(MapEditorParameters parameters, Doodad doodad)
        {
            // A null doodad yields null.
            if (doodad == null)
                return null;

            // Starts from the pointer in tile coordinates, or component coordinates in advanced
            // mode, with Y already set to the base-layer height under the pointer.
            var result = GetTileCoordinatePointerLocation(parameters);
            if (parameters.Is2D)
            {
                var characterModel = GetDoodad(doodad);
                // A doodad without a model gets no height shift.
                var sizeZ = (characterModel?.SpriteFrameHeight * characterModel?.Scale.Z ?? 0f) / Tile.Dimension;

                // The integer indices are taken before any scaling, so their parity can choose the
                // quarter-tile nudge below.
                var tileX = (int)result.Value.X;
                var tileZ = (int)result.Value.Z;

                // Advanced-mode positions are halved to whole tiles. Y is kept by this scale.
                if (parameters.Options.IsAdvancedMode)
                    result = result.Value.Scale(0.5f, 1f, 0.5f);

                var offset = Vector3D.Zero;
                // Grid-locked placement floors X and Z to a whole tile. In advanced mode it then
                // nudges a quarter tile toward the component the pointer was in: an even index
                // moves -0.25 and an odd index +0.25. Example: component X 7.6 gives tileX 7
                // (odd); 7.6 * 0.5 = 3.8, floored to 3, ends at 3.25.
                if (parameters.Options.IsObjectPlacementLockedToGrid)
                {
                    result = new Vector3D(MathF.Floor(result.Value.X), result.Value.Y, MathF.Floor(result.Value.Z));
                    if (parameters.Options.IsAdvancedMode)
                    {
                        if (tileX % 2 == 0)
                            offset = offset.Translate(-0.25f, 0f, 0f);
                        else
                            offset = offset.Translate(0.25f, 0f, 0f);

                        if (tileZ % 2 == 0)
                            offset = offset.Translate(0f, 0f, -0.25f);
                        else
                            offset = offset.Translate(0f, 0f, 0.25f);
                    }
                }
                else
                {
                    // Free placement moves back half a tile on X and Z. Example: pointer X 4.7 in
                    // normal mode becomes 4.2.
                    offset = new Vector3D(-0.5f, 0f, -0.5f);
                }
                // Z is then pushed forward by half the model's height in tiles. Example: a
                // 64-pixel frame at scale Z 1 with a Tile.Dimension of 32 gives sizeZ 2, which
                // adds 1 to Z.
                offset = offset.Translate(0f, 0f, sizeZ / 2);

                result = result.Value.Translate(offset);
            }

            return result;
        }

        /// <summary>
        /// Gets entities at the pointer.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The results of the query.</returns>
        public List<RPGEntity> GetEntitiesAtPointer(MapEditorParameters parameters)
        {
            var result = new List<RPGEntity>();

            try
            {
                // The null check on Entities applies to the map passed in, but the loop below
                // walks the entities of LastRenderingParameters.Map.
                if (parameters?.Map == null || parameters.Map.Entities == null)
                    return result;

                if (parameters.Is2D)
                {
                    var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                    var selectionRectangle = GetSelectionRectangle2D(parameters);
                    if (selectionRectangle != null)
                    {
                        if (parameters.Selection.Start.Equals(parameters.Selection.End))
                            selectionRectangle = new Rectangle2D(selectionRectangle.Value.X, selectionRectangle.Value.Y, 1, 1);
                    }

                    foreach (var entity in LastRenderingParameters.Map.Entities)
                    {
                        // Only the first script is looked at, and only if it is an EntityScript.
                        // Otherwise the character model is null and the entity falls back to
                        // tile-sized bounds.
                        var entityScript = entity.Scripts?.Length > 0 ? entity.Scripts[0] as EntityScript : null;
                        if (!string.IsNullOrEmpty(entityScript?.CharacterModel?.Name) && entityScript.CharacterModel.IsSprite)
                        {
                            if (!Textures.ContainsKey(entityScript.CharacterModel.Name))
                                Textures.Add(entityScript.CharacterModel.Name, new TextureResource(entityScript.CharacterModel.Name));
                        }

                        // Entity hit boxes are at least one tile, because Math.Max keeps small
                        // sprites clickable while tall ones grow. Example: a 24x48 frame at scale
                        // 1, zoom 1 and TileDimension 32 gives a 32x48 box.
                        var entityWidth = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameWidth * entityScript?.CharacterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom);
                        var entityHeight = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameHeight * entityScript?.CharacterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom);

                        var screenX = (entity.Position.X - startX) * parameters.TileDimension - xOffset;
                        var screenY = (entity.Position.Z - startZ) * parameters.TileDimension - zOffset;
                        // Centres the box horizontally on the point TileComponentDimension right
                        // of the tile's left edge and puts its bottom TileComponentDimension below
                        // the tile's top edge.
                        screenX = MathF.Floor(screenX - entityWidth / 2 + parameters.TileComponentDimension);
                        screenY = MathF.Floor(screenY - entityHeight + parameters.TileComponentDimension);
                        var intersectionRectangle = new Rectangle2D((int)screenX, (int)screenY, (int)entityWidth, (int)entityHeight);

                        if (intersectionRectangle.IsInside(parameters.Pointer) || (selectionRectangle != null && selectionRectangle.Value.IsIntersecting(intersectionRectangle)))
                            result.Add(entity);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Gets entity references at the pointer.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The results of the query.</returns>
        public List<EntityReference> GetEntityReferencesAtPointer(MapEditorParameters parameters)
        {
            var result = new List<EntityReference>();

            try
            {
                if (parameters?.Map == null)
                    return result;

                if (parameters.Is2D)
                {
                    var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                    var selectionRectangle = GetSelectionRectangle2D(parameters);

                    foreach (var entityReference in LastRenderingParameters.Map.EntityReferences)
                    {
                        var screenX = (entityReference.Position.X - startX) * parameters.TileDimension - xOffset;
                        var screenY = (entityReference.Position.Z - startZ) * parameters.TileDimension - zOffset;

                        // A reference points at a database entity. The first script of that entity
                        // supplies the character model, if that script is an EntityScript.
                        var entityDatabase = RPGAgent.Database.Entities.GetValueAtIndexOrDefault(entityReference.Entity);
                        var entityScript = entityDatabase?.Scripts?.Length > 0 ? entityDatabase.Scripts[0] as EntityScript : null;
                        // In this path the texture is cached whenever the model has a name,
                        // whether or not it is a sprite.
                        if (!string.IsNullOrEmpty(entityScript?.CharacterModel?.Name))
                        {
                            if (!Textures.ContainsKey(entityScript.CharacterModel.Name))
                                Textures.Add(entityScript.CharacterModel.Name, new TextureResource(entityScript.CharacterModel.Name));
                        }

                        var entityWidth = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameWidth * entityScript?.CharacterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom);
                        var entityHeight = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameHeight * entityScript?.CharacterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom);

                        // Here the box's bottom is the tile's bottom edge (screenY +
                        // TileDimension), the same anchor RenderEntity2D uses when it draws a
                        // sprite.
                        screenX = MathF.Floor(screenX + parameters.TileComponentDimension - entityWidth / 2f);
                        screenY = MathF.Floor(screenY + parameters.TileDimension - entityHeight);
                        var intersectionRectangle = new Rectangle2D((int)screenX, (int)screenY, (int)entityWidth, (int)entityHeight);

                        if (intersectionRectangle.IsInside(parameters.Pointer) || (selectionRectangle != null && selectionRectangle.Value.IsIntersecting(intersectionRectangle)))
                            result.Add(entityReference);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Gets lights at the pointer.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The results of the query.</returns>
        public List<LightDefinition> GetLightsAtPointer(MapEditorParameters parameters)
        {
            var result = new List<LightDefinition>();

            try
            {
                if (parameters?.Map == null)
                    return result;

                if (parameters.Is2D)
                {
                    var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                    var selectionRectangle = GetSelectionRectangle2D(parameters);

                    // Lights are read from the map passed in, not from LastRenderingParameters.
                    foreach (var light in parameters.Map.Lights)
                    {
                        // MaximumRadius is in tiles, so multiplying by TileDimension gives pixels.
                        var screenRadius = light.MaximumRadius * parameters.TileDimension;
                        var screenX = MathF.Floor((light.Position.X - startX) * parameters.TileDimension - xOffset + parameters.TileComponentDimension);
                        var screenY = MathF.Floor((light.Position.Z - startZ) * parameters.TileDimension - zOffset + parameters.TileComponentDimension);

                        // The box starts half a radius up and left of the light's centre point and
                        // spans two radii. Example: MaximumRadius 2 with TileDimension 32 gives
                        // screenRadius 64, so the box starts 32 pixels up and left of the centre
                        // and is 128 pixels wide.
                        screenX -= screenRadius / 2f;
                        screenY -= screenRadius / 2f;
                        var intersectionRectangle = new Rectangle2D((int)screenX, (int)screenY, (int)(2 * screenRadius), (int)(2 * screenRadius));

                        if (intersectionRectangle.IsInside(parameters.Pointer) || (selectionRectangle != null && selectionRectangle.Value.IsIntersecting(intersectionRectangle)))
                            result.Add(light);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Gets details about the pointer location on screen.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The position on the map or null.</returns>
        public Vector3D? GetTileCoordinatePointerLocation(MapEditorParameters parameters)
        {
            // Returns null for null parameters, a missing map or any view that is not 2D.
            if (parameters?.Map == null)
                return null;
            else if (parameters.Is2D)
            {
                // CameraFocalPoint is the map coordinate at the viewport's top-left; pointer
                // pixels are divided by the tile or component size and added to it. Example: focal
                // X 10.25, pointer X 64 and TileDimension 32 give X 12.25. In advanced mode the
                // result is in components.
                var x = parameters.CameraFocalPoint.X;
                var y = parameters.CameraFocalPoint.Z;

                x += parameters.Pointer.X / (parameters.Options.IsAdvancedMode ? parameters.TileComponentDimension : parameters.TileDimension);
                y += parameters.Pointer.Y / (parameters.Options.IsAdvancedMode ? parameters.TileComponentDimension : parameters.TileDimension);

                // Y is the base-layer height of the tile under the pointer (in advanced mode the
                // component is halved to its tile). It is 0 where there is no tile.
                var tileScale = parameters.Options.IsAdvancedMode ? 2 : 1;
                var z = parameters.BaseMapLayer.Get((int)x / tileScale, (int)y / tileScale)?.CalculateHeight(RPGAgent.Database.Tilesets.GetValueAtIndexOrDefault(parameters.Map.TilesetIndex), parameters.BaseMapLayer.BaseHeight) ?? 0f;
                // The result is (X, height, Z): the local y carries map Z, and the Y slot holds
                // the height.
                return new Vector3D(x, z, y);
            }

            return null;
        }

        /// <summary>
        /// Gets vehicles at the pointer.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The results of the query.</returns>
        public List<VehicleConfiguration> GetVehiclesAtPointer(MapEditorParameters parameters)
        {
            var result = new List<VehicleConfiguration>();

            try
            {
                if (parameters?.Map == null)
                    return result;

                if (parameters.Is2D)
                {
                    var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                    var selectionRectangle = GetSelectionRectangle2D(parameters);

                    foreach (var vehicleReference in LastRenderingParameters.Map.VehicleConfigurations)
                    {
                        // The configuration stores a vehicle database index, and that vehicle's
                        // idle character model sizes the hit box.
                        var vehicleDatabase = RPGAgent.Database.Vehicles.GetValueAtIndexOrDefault(vehicleReference.Vehicle);
                        if (!string.IsNullOrEmpty(vehicleDatabase?.IdleCharacterModel?.Name))
                        {
                            if (!Textures.ContainsKey(vehicleDatabase.IdleCharacterModel.Name))
                                Textures.Add(vehicleDatabase.IdleCharacterModel.Name, new TextureResource(vehicleDatabase.IdleCharacterModel.Name));
                        }

                        // Like entities, vehicle boxes are at least one tile in each direction.
                        var entityWidth = Math.Max(parameters.TileDimension, (vehicleDatabase?.IdleCharacterModel?.SpriteFrameWidth * vehicleDatabase?.IdleCharacterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom);
                        var entityHeight = Math.Max(parameters.TileDimension, (vehicleDatabase?.IdleCharacterModel?.SpriteFrameHeight * vehicleDatabase?.IdleCharacterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom);

                        var screenX = (vehicleReference.Position.X - startX) * parameters.TileDimension - xOffset;
                        var screenY = (vehicleReference.Position.Z - startZ) * parameters.TileDimension - zOffset;
                        screenX = MathF.Floor(screenX - entityWidth / 2 + parameters.TileComponentDimension);
                        // Same anchor as placed entities: centred on the point
                        // TileComponentDimension right of the tile's left edge, with the bottom
                        // TileComponentDimension below the tile's top edge.
                        screenY = MathF.Floor(screenY + -entityHeight + parameters.TileComponentDimension);
                        var intersectionRectangle = new Rectangle2D((int)screenX, (int)screenY, (int)entityWidth, (int)entityHeight);

                        if (intersectionRectangle.IsInside(parameters.Pointer) || (selectionRectangle != null && selectionRectangle.Value.IsIntersecting(intersectionRectangle)))
                            result.Add(vehicleReference);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Renders the controller.
        /// </summary>
        public override void Render()
        {
            // With no callback there is nowhere to send the frame. Nothing is drawn and any
            // pending parameters stay queued for a later call.
            if (RenderCallback == null)
                return;

            MapEditorParameters parameters = null;

            // The lock pairs with Update and UpdateResources, so the parameters and the
            // invalidation flag are read and reset together. Drawing happens outside the lock, on
            // the local reference.
            lock (SyncObject)
            {
                // Returns when the scene is inactive or when no new parameters have arrived since
                // the last frame. Because the pump clears RenderingParameters, one Update produces
                // at most one rendered frame.
                if (!IsActive || RenderingParameters == null)
                    return;

                parameters = PumpRenderingParameterDetails();
            }

            base.Render();

            // Draws into the temporary target. The catch keeps a failed draw from skipping the
            // switch back to the screen target and the hand-off to the callback.
            GameAgent.Graphics.SetRenderTarget(RenderTarget.Temporary);

            try
            {
                GameAgent.Graphics.Clear(Color.TransparentBlack);
                if (parameters.Map != null)
                {
                    if (parameters.Is2D)
                        Render2D(parameters);
                }
            }
            catch (Exception)
            {
            }

            GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);
            // The temporary target's contents are streamed to the callback after the screen target
            // is restored.
            GameAgent.Graphics.SendRenderTargetStreamToCallback(RenderTarget.Temporary, RenderCallback);
        }

        /// <summary>
        /// Updates the controller with a new set of parameters.
        /// </summary>
        /// <param name="parameters">The new parameters to use when rendering.</param>
        public void Update(MapEditorParameters parameters)
        {
            lock (SyncObject)
            {
                // Only stores the parameters. If several calls arrive between renders, only the
                // last set is drawn.
                RenderingParameters = parameters;
            }
        }

        /// <summary>
        /// Updates the controller's resource caches.
        /// </summary>
        public void UpdateResources()
        {
            lock (SyncObject)
            {
                // The next PumpRenderingParameterDetails call reads this flag, reloads the map
                // textures and clears it.
                IsResourceInvalidationRequested = true;
            }
        }

        /// <summary>
        /// Generates the fonts to use based on the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        private void GenerateFonts(MapEditorParameters parameters)
        {
            // A TileDimension of 0 would give fonts of size 0, so the existing fonts are kept
            // instead.
            if (parameters.TileDimension == 0)
                return;

            EmbeddedFontResource?.Dispose();
            EmbeddedFont = new Font(GameAgent.Resources.EmbeddedFont);
            // Font sizes follow the tile size. Example: TileDimension 32 gives EmbeddedFont size
            // 25, the numeric font Math.Max(6, 22) = 22 and the outline font 25. The outline font
            // is the larger numeric font, so text drawn in it first frames the smaller text drawn
            // on top.
            EmbeddedFont.Size = (int)(.8f * parameters.TileDimension);
            EmbeddedFontResource = EmbeddedFont.GetFontResource();

            NumericEmbeddedFontResource?.Dispose();
            NumericOutlineEmbeddedFontResource?.Dispose();
            NumericEmbeddedFont = new Font(EmbeddedFont);
            NumericOutlineEmbeddedFont = new Font(EmbeddedFont);
            NumericEmbeddedFont.Size = Math.Max(6, (int)(EmbeddedFont.Size * .9f));
            NumericOutlineEmbeddedFont.Size = Math.Max(6, EmbeddedFont.Size);
            NumericEmbeddedFontResource = NumericEmbeddedFont.GetFontResource();
            NumericOutlineEmbeddedFontResource = NumericOutlineEmbeddedFont.GetFontResource();
        }

        /// <summary>
        /// Gets the default frame for a character model.
        /// </summary>
        /// <param name="characterModel">The character model to use.</param>
        /// <param name="direction">The direction to use.</param>
        /// <returns>The frame details that were found.</returns>
        private Rectangle2D GetDefaultCharacterModelFrame(CharacterModel characterModel, CardinalDirection direction)
        {
            // Picks the first still frame for a direction. Each sheet row is SpriteFrameHeight
            // plus a border on both sides, so row n starts at SpriteRegion.Y + n *
            // (SpriteFrameHeight + 2 * SpriteBorderThickness).
            if (characterModel.IsSprite)
            {
                int x = 0, y = 0,
                    width = characterModel.SpriteFrameWidth,
                    height = characterModel.SpriteFrameHeight;

                // SpriteOrientation decides how many direction rows the sheet has and which row
                // each direction uses. Unknown orientations keep row offset 0.
                switch (characterModel.SpriteOrientation)
                {
                    case DirectionOrientation.None:
                        y = characterModel.SpriteRegion.Y;
                        break;
                    // Two rows: northeast, east, southeast and south use row 0; southwest, west,
                    // northwest and north use row 1.
                    case DirectionOrientation.Sideways:
                        switch (direction)
                        {
                            case CardinalDirection.Northeast:
                            case CardinalDirection.East:
                            case CardinalDirection.Southeast:
                            case CardinalDirection.South:
                                y = characterModel.SpriteRegion.Y;
                                break;
                            case CardinalDirection.Southwest:
                            case CardinalDirection.West:
                            case CardinalDirection.Northwest:
                            case CardinalDirection.North:
                                y = characterModel.SpriteRegion.Y + characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness;
                                break;
                        }
                        break;
                    // Four rows: south, southwest and west fall to the default row 0, northwest
                    // uses row 1, southeast row 2, and north, northeast and east row 3.
                    case DirectionOrientation.Cardinal:
                        switch (direction)
                        {
                            case CardinalDirection.North:
                            case CardinalDirection.Northeast:
                            case CardinalDirection.East:
                                y = characterModel.SpriteRegion.Y + 3 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.Southeast:
                                y = characterModel.SpriteRegion.Y + 2 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.Northwest:
                                y = characterModel.SpriteRegion.Y + (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            default:
                                y = characterModel.SpriteRegion.Y;
                                break;
                        }
                        break;
                    // Eight rows, one per direction: southwest 0, northwest 1, southeast 2,
                    // northeast 3, south 4, west 5, east 6, north 7.
                    case DirectionOrientation.ComplexCardinal:
                        switch (direction)
                        {
                            case CardinalDirection.North:
                                y = characterModel.SpriteRegion.Y + 7 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.Northeast:
                                y = characterModel.SpriteRegion.Y + 3 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.East:
                                y = characterModel.SpriteRegion.Y + 6 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.Southeast:
                                y = characterModel.SpriteRegion.Y + 2 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.South:
                                y = characterModel.SpriteRegion.Y + 4 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.Southwest:
                                y = characterModel.SpriteRegion.Y;
                                break;
                            case CardinalDirection.West:
                                y = characterModel.SpriteRegion.Y + 5 * (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                            case CardinalDirection.Northwest:
                                y = characterModel.SpriteRegion.Y + (characterModel.SpriteFrameHeight + 2 * characterModel.SpriteBorderThickness);
                                break;
                        }
                        break;
                    default:
                        break;
                }

                // Sheets oriented around the centre use the middle column, SpriteFrames / 2 with
                // integer division, so 3 frames give column 1. Otherwise column 0 is used.
                if (characterModel.SpriteOrientedAroundCenter)
                    x = characterModel.SpriteRegion.X + characterModel.SpriteFrames / 2 * (characterModel.SpriteFrameWidth + 2 * characterModel.SpriteBorderThickness);
                else
                    x = characterModel.SpriteRegion.X;
                // The border is skipped on both axes. Example: region (0, 0), a 32x32 frame,
                // border 1 and Cardinal facing North give y = 3 * 34 = 102, so the result is (1,
                // 103, 32, 32).
                x += characterModel.SpriteBorderThickness;
                y += characterModel.SpriteBorderThickness;
                return new Rectangle2D(x, y, width, height);
            }
            else
                return Rectangle2D.Zero;
        }

        /// <summary>
        /// Gets the character model for a doodad.
        /// </summary>
        /// <param name="doodad">The doodad to use.</param>
        /// <returns>The character model found for the doodad.</returns>
        private CharacterModel GetDoodad(Doodad doodad)
        {
            // Visual takes priority over Model. A model counts only if its Name is not empty, and
            // null is returned when neither has a name.
            if (!string.IsNullOrEmpty(doodad?.Visual?.Name))
                return doodad.Visual;
            else if (!string.IsNullOrEmpty(doodad?.Model?.Name))
                return doodad.Model;
            else
                return null;
        }

        /// <summary>
        /// Pumps the rendering parameters and returns them.
        /// </summary>
        /// <returns>The resulting parameters.</returns>
        private MapEditorParameters PumpRenderingParameterDetails()
        {
            // Runs under SyncObject from Render. The result is the same object RenderingParameters
            // held, while LastRenderingParameters receives a new MapEditorParameters built from
            // it.
            var result = RenderingParameters;

            // The internal resolution changes only on the first frame or when the viewport width
            // or height changes.
            if (LastRenderingParameters == null || LastRenderingParameters.Viewport.Width != RenderingParameters.Viewport.Width || LastRenderingParameters.Viewport.Height != RenderingParameters.Viewport.Height)
                GameAgent.Graphics.SetInternalResolution(result.Viewport.Width, result.Viewport.Height);

            // Fonts are rebuilt on the first frame and whenever Zoom differs from the previous
            // frame's value.
            if (LastRenderingParameters == null || LastRenderingParameters.Zoom != result.Zoom)
                GenerateFonts(result);

            // Map textures are reloaded on the first frame, when Map differs from the previous one
            // under the != operator, or after UpdateResources set the flag.
            if (LastRenderingParameters == null || LastRenderingParameters.Map != RenderingParameters.Map || IsResourceInvalidationRequested)
            {
                ReloadMapResources(result);
                IsResourceInvalidationRequested = false;
            }

            // Clearing the field marks these parameters as consumed, so Render skips frames until
            // Update supplies new ones.
            RenderingParameters = null;
            LastRenderingParameters = new MapEditorParameters(result);
            return result;
        }

        /// <summary>
        /// Reloads the resources from the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        private void ReloadMapResources(MapEditorParameters parameters)
        {
            // Keys are copied into a list before the loop. Every cached texture is disposed and
            // the cache emptied, so sprites cached by drawing or hit tests are loaded again on
            // demand.
            var keys = new List<string>(Textures.Keys);
            foreach (var key in keys)
                Textures[key].Dispose();
            Textures.Clear();

            // Without a map or a database the cache stays empty and TilesetDetails keeps its
            // previous array.
            if (parameters.Map != null && RPGAgent.Database != null)
            {
                var tileset = RPGAgent.Database.Tilesets.GetValueAtIndexOrDefault(parameters.Map.TilesetIndex);
                // When no tileset is found, TilesetDetails also keeps its previous array.
                if (tileset != null)
                {
                    // Holds one entry per tileset slot, indexed by the same Source numbers tiles
                    // use. Slots with the same ImageSource share one TextureResource, and a slot
                    // with no image gets a null texture.
                    TilesetDetails = new KeyValuePair<TilesetDetails, TextureResource>[tileset.AllSlots.Count];
                    for(var i = 0; i < tileset.AllSlots.Count; i++)
                    {
                        var details = tileset.AllSlots[i];
                        if (!string.IsNullOrEmpty(details.ImageSource))
                        {
                            if (!Textures.ContainsKey(details.ImageSource))
                                Textures.Add(details.ImageSource, new TextureResource(details.ImageSource));
                        }
                        TilesetDetails[i] = new KeyValuePair<TilesetDetails, TextureResource>(details, string.IsNullOrEmpty(details.ImageSource) ? null : Textures[details.ImageSource]);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the rendering boundaries for 2D mode.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The resulting boundaries.</returns>
        private (int startX, int startZ, int endX, int endZ, float xOffset, float zOffset) GetRenderingBoundariesFor2D(MapEditorParameters parameters)
        {
            // In advanced mode CameraFocalPoint counts tile components, two per tile, so it is
            // halved to whole tiles. The returned indices are always whole tiles.
            var dimension = parameters.Options.IsAdvancedMode ? parameters.TileComponentDimension : parameters.TileDimension;
            var startX = (int)parameters.CameraFocalPoint.X;
            var startZ = (int)parameters.CameraFocalPoint.Z;
            if (parameters.Options.IsAdvancedMode)
            {
                startX /= 2;
                startZ /= 2;
            }
            // The end index covers the viewport plus two spare tiles and is capped at the map
            // size. There is no lower bound, so start indices can be negative or lie past the map.
            var endX = (int)Math.Min(parameters.Map.Width, startX + parameters.Viewport.Width / dimension + 2);
            var endZ = (int)Math.Min(parameters.Map.Height, startZ + parameters.Viewport.Height / dimension + 2);
            // The offsets are the camera's pixel shift within a tile. Example: normal mode, focal
            // X 10.25 and TileDimension 32 give startX 10 and xOffset 328 % 32 = 8. In advanced
            // mode focal X 20.5 gives the same two values.
            var xOffset = parameters.CameraFocalPoint.X / (parameters.Options.IsAdvancedMode ? 2 : 1) * parameters.TileDimension % parameters.TileDimension;
            var zOffset = parameters.CameraFocalPoint.Z / (parameters.Options.IsAdvancedMode ? 2 : 1) * parameters.TileDimension % parameters.TileDimension;
            return (startX, startZ, endX, endZ, xOffset, zOffset);
        }

        /// <summary>
        /// Gets a rectangle representing a selection rectangle based on the parameters.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <returns>The resulting rectangle.</returns>
        private Rectangle2D? GetSelectionRectangle2D(MapEditorParameters parameters)
        {
            // Returns null unless both the start and the end of the selection are set.
            if (parameters.Selection.Start != null && parameters.Selection.End != null)
            {
                var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                var dimension = parameters.Options.IsAdvancedMode ? parameters.TileComponentDimension : parameters.TileDimension;

                // Selection coordinates are in tiles, or components in advanced mode, so startX
                // and startZ are doubled there to match before converting to pixels.
                var screenX = (int)(((int)(Math.Min(parameters.Selection.Start?.X ?? float.MaxValue, parameters.Selection.End?.X ?? float.MaxValue) - startX * (parameters.Options.IsAdvancedMode ? 2 : 1))) * dimension - xOffset);
                var screenY = (int)(((int)(Math.Min(parameters.Selection.Start?.Z ?? float.MaxValue, parameters.Selection.End?.Z ?? float.MaxValue) - startZ * (parameters.Options.IsAdvancedMode ? 2 : 1))) * dimension - zOffset);

                // Width and height are counted in tile components and turned into pixels with
                // TileComponentDimension at the end.
                var width = 1f;
                var widthDifference = (int)parameters.Selection.End?.X - (int)parameters.Selection.Start?.X;
                width = MathF.Max(width, Math.Abs(widthDifference)) * (parameters.Options.IsAdvancedMode ? 1 : 2);
                var height = 1f;
                var heightDifference = (int)parameters.Selection.End?.Z - (int)parameters.Selection.Start?.Z;
                height = MathF.Max(height, Math.Abs(heightDifference)) * (parameters.Options.IsAdvancedMode ? 1 : 2);

                // Example in normal mode with TileDimension 32 and TileComponentDimension 16:
                // start X 3 and end X 5 give 2 * 2 = 4, plus 2 for a drag = 6, times 16 = 96
                // pixels, or three tiles. A single click keeps 1 * 2 = 2, or 32 pixels.
                if (!parameters.Selection.Start.Value.Equals(parameters.Selection.End.Value))
                {
                    width += parameters.Options.IsAdvancedMode ? 1 : 2;
                    height += parameters.Options.IsAdvancedMode ? 1 : 2;
                }

                width *= parameters.TileComponentDimension;
                height *= parameters.TileComponentDimension;

                return new Rectangle2D(screenX, screenY, (int)width, (int)height);
            }
            else
                return null;
        }
        /// <summary>
        /// Renders the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        private void Render2D(MapEditorParameters parameters)
        {
            // Begin and End bracket every draw call of the frame. End runs in the finally block
            // even when a step throws, and the exception itself is dropped.
            GameAgent.Graphics.Begin(true);

            try
            {
                var (startX, startZ, endX, endZ, xOffset, zOffset) = GetRenderingBoundariesFor2D(parameters);
                // Layers are drawn in list order, and each layer is followed by the doodads in its
                // height band.
                for (var i = 0; i < parameters.Map.Layers.Count; i++)
                {
                    var layer = parameters.Map.Layers[i];
                    // A hidden layer is skipped together with its doodads.
                    if (layer.IsHidden)
                        continue;

                    var colorMask = Color.White;
                    if (parameters.Options.IsLayerAssistModeEnabled)
                    {
                        // Layer assist shows only the base, lower and upper layers. The base layer
                        // stays fully opaque, the other two use their alpha masks, and the doodads
                        // of the skipped layers are not drawn.
                        if (layer != parameters.BaseMapLayer && layer != parameters.LowerMapLayer && layer != parameters.UpperMapLayer)
                            continue;

                        if (layer == parameters.UpperMapLayer)
                            colorMask = colorMask.Multiply(1f, 1f, 1f, parameters.Options.LayerAssistUpperLayerAlphaMask);
                        else if (layer == parameters.LowerMapLayer)
                            colorMask = colorMask.Multiply(1f, 1f, 1f, parameters.Options.LayerAssistLowerLayerAlphaMask);
                    }
                    else
                        colorMask = colorMask.Multiply(1f, 1f, 1f, layer.Opacity);

                    if (layer.IsParallax)
                        RenderParallaxLayer2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset, layer, colorMask);
                    else
                        RenderTileLayer2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset, layer, colorMask);

                    // A layer's doodads are those with Y from its BaseHeight up to, but not
                    // including, the next layer's BaseHeight; the last layer has no upper limit.
                    // Example: base heights 0 and 2 put a doodad at Y 1.5 after layer 0 and one at
                    // Y 2 after layer 1.
                    var maximumHeight = float.MaxValue;
                    if (i < parameters.Map.Layers.Count - 1)
                        maximumHeight = parameters.Map.Layers[i + 1].BaseHeight;
                    RenderDoodads2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset, layer.BaseHeight, maximumHeight);
                }

                // The overlays are issued after all layers. The region, height, shape and
                // collision overlays read only the base layer.
                if (parameters.Options.IsGridVisible)
                    RenderGridLines2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);

                if (parameters.Options.IsRegionVisible)
                    RenderNumericLayer2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset, parameters.BaseMapLayer, parameters.Options.RegionAlphaMask, t => t.Region);
                if (parameters.Options.IsHeightVisible)
                    RenderNumericLayer2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset, parameters.BaseMapLayer, parameters.Options.HeightAlphaMask, t => (int)t.Height);
                if (parameters.Options.IsShapeVisible)
                    RenderShapeLayer2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset, parameters.BaseMapLayer);
                if (parameters.Options.AreCollisionsVisible)
                    RenderCollisions2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset, parameters.BaseMapLayer);

                // Map objects come next, then the selection outline, and the map boundary frame is
                // issued last.
                RenderEntities2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);
                RenderVehicles2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);
                RenderLights2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);
                RenderStartPosition2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);
                RenderBattleFocalPoints2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);
                if (parameters.Options.AreBattleEncountersVisible)
                    RenderBattleEncounterRegions2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);

                RenderSelection2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);

                RenderBoundaries2D(parameters, startX, startZ, endX, endZ, xOffset, zOffset);
            }
            catch (Exception) { }
            finally { GameAgent.Graphics.End(); }
        }

        /// <summary>
        /// Renders the boundaries on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderBoundaries2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            // Nothing is drawn for a border thickness of 0 or a fully transparent border color.
            if (parameters.Map != null && parameters.Options.BoundariesBorderThickness > 0 && parameters.Options.BoundariesBorderColor.Alpha > 0f)
            {
                // This is the screen position of the map's top-left corner. The frame is moved out
                // by one thickness so it surrounds the map instead of covering its edge tiles.
                var screenX = (int)((0 - startX) * parameters.TileDimension - xOffset);
                var screenY = (int)((0 - startZ) * parameters.TileDimension - zOffset);

                screenX -= parameters.Options.BoundariesBorderThickness;
                screenY -= parameters.Options.BoundariesBorderThickness;

                // Left bar, then top bar. Each is lengthened by one thickness so the outer corner
                // is covered.
                var rectangle = new Rectangle2D(screenX, screenY, parameters.Options.BoundariesBorderThickness, (int)(parameters.TileDimension * parameters.Map.Height) + parameters.Options.BoundariesBorderThickness);
                GameAgent.Graphics.Fill(rectangle, parameters.Options.BoundariesBorderColor);

                rectangle = new Rectangle2D(screenX, screenY, (int)(parameters.TileDimension * parameters.Map.Width) + parameters.Options.BoundariesBorderThickness, parameters.Options.BoundariesBorderThickness);
                GameAgent.Graphics.Fill(rectangle, parameters.Options.BoundariesBorderColor);

                // The right bar starts at the map's right edge and the bottom bar at its bottom
                // edge, so the four bars close into one frame.
                screenX = (int)((parameters.Map.Width - startX) * parameters.TileDimension - xOffset);
                rectangle = new Rectangle2D(screenX, screenY, parameters.Options.BoundariesBorderThickness, (int)(parameters.TileDimension * parameters.Map.Height) + parameters.Options.BoundariesBorderThickness);
                GameAgent.Graphics.Fill(rectangle, parameters.Options.BoundariesBorderColor);

                screenX = (int)((0 - startX) * parameters.TileDimension - xOffset);
                screenY = (int)((parameters.Map.Height - startZ) * parameters.TileDimension - zOffset);
                rectangle = new Rectangle2D(screenX, screenY, (int)(parameters.TileDimension * parameters.Map.Width) + parameters.Options.BoundariesBorderThickness, parameters.Options.BoundariesBorderThickness);
                GameAgent.Graphics.Fill(rectangle, parameters.Options.BoundariesBorderColor);
            }
        }

        /// <summary>
        /// Renders the battle encounter regions on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderBattleEncounterRegions2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            var innerColor = Color.White;
            var outerColor = Color.Black;

            innerColor = innerColor.Multiply(1f, 1f, 1f, parameters.Options.BattleEncounterRegionsAlphaMask);
            outerColor = outerColor.Multiply(1f, 1f, 1f, parameters.Options.BattleEncounterRegionsAlphaMask);

            // The encounters are copied into a new list before iterating.
            var encounters = new List<EncounterRegion>(parameters.Map.Encounters);
            foreach (var encounter in encounters)
            {
                var screenX = (encounter.Region.X - startX) * parameters.TileDimension - xOffset;
                var screenY = (encounter.Region.Y - startZ) * parameters.TileDimension - zOffset;

                // A region is drawn when it overlaps the visible tile range, startX to endX and
                // startZ to endZ. Region.Y stands for map Z.
                if (encounter.Region.X + encounter.Region.Width >= startX && encounter.Region.X <= endX
                    && encounter.Region.Y + encounter.Region.Height >= startZ && encounter.Region.Y <= endZ)
                {
                    // Regions are only outlined. Their width and height in tiles are scaled by
                    // TileDimensionAsInteger.
                    RenderOutline2D(screenX, screenY, parameters.TileDimensionAsInteger * encounter.Region.Width, parameters.TileDimensionAsInteger * encounter.Region.Height, innerColor, outerColor);
                }
            }
        }

        /// <summary>
        /// Renders the battle focal points on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderBattleFocalPoints2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            var innerColor = Color.White;
            var outerColor = Color.Black;

            innerColor = innerColor.Multiply(1f, 1f, 1f, parameters.Options.BattleFocalPointAlphaMask);
            outerColor = outerColor.Multiply(1f, 1f, 1f, parameters.Options.BattleFocalPointAlphaMask);

            var focalPoints = new List<Vector3D>(parameters.Map.BattleFocalPoints);
            foreach (var focalPoint in focalPoints)
            {
                var screenX = (focalPoint.X - startX) * parameters.TileDimension - xOffset;
                var screenY = (focalPoint.Z - startZ) * parameters.TileDimension - zOffset;

                // The culling test widens each focal point by TileComponentDimension before
                // comparing it with the visible range.
                if (focalPoint.X + parameters.TileComponentDimension >= startX && focalPoint.X - parameters.TileComponentDimension <= endX
                    && focalPoint.Z + parameters.TileComponentDimension >= startZ && focalPoint.Z - parameters.TileComponentDimension <= endZ)
                {
                    // The marker texture is tinted by the alpha mask and then outlined with the
                    // same faded colors.
                    GameAgent.Graphics.Draw(BattleFocalPointTexture, new Rectangle2D((int)screenX, (int)screenY, (int)parameters.TileDimension, (int)parameters.TileDimension), innerColor);
                    RenderOutline2D(screenX, screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger, innerColor, outerColor);
                }
            }
        }

        /// <summary>
        /// Renders the collisions on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        /// <param name="layer">The layer to use.</param>
        private void RenderCollisions2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset, MapLayer layer)
        {
            // Without a tileset there is no collision data, so nothing is drawn.
            var tileset = RPGAgent.Database.Tilesets.GetValueAtIndexOrDefault(parameters.Map.TilesetIndex);
            if (tileset == null)
                return;

            // The loops include endX and endZ. Indices past the map edge are passed to layer.Get
            // unchanged.
            for (var z = startZ; z <= endZ; z++)
            {
                for (var x = startX; x <= endX; x++)
                {
                    var point = new Point2D(x, z);
                    var tile = layer.Get(x, z);
                    // A tile held by BaseLayerOperation at this point replaces the stored tile, so
                    // the overlay shows the pending base-layer tiles.
                    if (parameters.BaseLayerOperation?.Tiles.ContainsKey(point) ?? false)
                        tile = parameters.BaseLayerOperation.Tiles[point];

                    if (tile == null)
                        continue;

                    // Quadrants are checked NW, NE, SE, SW, and the first positive collision type
                    // wins. A source index outside AllSlots, or a quadrant missing from
                    // CollisionTypes, is skipped; type stays -1 when nothing matches.
                    var type = -1;
                    if (tile.NorthwestSource >= 0 && tile.NorthwestSource < tileset.AllSlots.Count && tileset.AllSlots[tile.NorthwestSource].CollisionTypes?.ContainsKey(tile.Northwest) == true)
                        type = tileset.AllSlots[tile.NorthwestSource].CollisionTypes[tile.Northwest];
                    if (type <= 0 && tile.NortheastSource >= 0 && tile.NortheastSource < tileset.AllSlots.Count && tileset.AllSlots[tile.NortheastSource].CollisionTypes?.ContainsKey(tile.Northeast) == true)
                        type = tileset.AllSlots[tile.NortheastSource].CollisionTypes[tile.Northeast];
                    if (type <= 0 && tile.SoutheastSource >= 0 && tile.SoutheastSource < tileset.AllSlots.Count && tileset.AllSlots[tile.SoutheastSource].CollisionTypes?.ContainsKey(tile.Southeast) == true)
                        type = tileset.AllSlots[tile.SoutheastSource].CollisionTypes[tile.Southeast];
                    if (type <= 0 && tile.SouthwestSource >= 0 && tile.SouthwestSource < tileset.AllSlots.Count && tileset.AllSlots[tile.SouthwestSource].CollisionTypes?.ContainsKey(tile.Southwest) == true)
                        type = tileset.AllSlots[tile.SouthwestSource].CollisionTypes[tile.Southwest];

                    if (type > 0)
                    {
                        var screenX = MathF.Floor((x - startX) * parameters.TileDimension - xOffset);
                        var screenY = MathF.Floor((z - startZ) * parameters.TileDimension - zOffset);
                        // Draws an X mark: first in the larger outline font, then in the smaller
                        // numeric font, both centred on the point TileComponentDimension inside
                        // the tile.
                        string text = "X";

                        var outerRectangle = GameAgent.Graphics.MeasureString(text, NumericOutlineEmbeddedFontResource);
                        GameAgent.Graphics.DrawString(NumericOutlineEmbeddedFontResource, text, NumericOutlineEmbeddedFont, new Point2D((int)MathF.Floor(screenX + parameters.TileComponentDimension - outerRectangle.Width / 2), (int)MathF.Floor(screenY + parameters.TileComponentDimension - outerRectangle.Height / 2)));
                        var innerRectangle = GameAgent.Graphics.MeasureString(text, NumericEmbeddedFontResource);
                        GameAgent.Graphics.DrawString(NumericEmbeddedFontResource, text, NumericEmbeddedFont, new Point2D((int)MathF.Floor(screenX + parameters.TileComponentDimension - innerRectangle.Width / 2), (int)MathF.Floor(screenY + parameters.TileComponentDimension - innerRectangle.Height / 2)));
                    }
                }
            }
        }

        /// <summary>
        /// Renders the doodads on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        /// <param name="minimumY">The minimum Y value to render in.</param>
        /// <param name="maximumY">The maximum Y value to render in.</param>
        private void RenderDoodads2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset, float minimumY, float maximumY)
        {
            // Measured once per call. The placeholder label is drawn only when this size fits
            // inside one tile.
            var rectangle = GameAgent.Graphics.MeasureString("D", EmbeddedFontResource);
            // A copy is sorted with Sorted2DPositionComparison, so the map's own list keeps its
            // order.
            var doodads = new List<DoodadReference>(parameters.Map.Doodads);
            doodads.Sort(Sorted2DPositionComparison.Instance);
            foreach (var doodad in doodads)
            {
                // Applies the height band from Render2D: minimumY is included and maximumY is not.
                if (doodad.Position.Y < minimumY || doodad.Position.Y >= maximumY)
                    continue;

                var database = RPGAgent.Database.Doodads.GetValueAtIndexOrDefault(doodad.Doodad);
                var characterModel = GetDoodad(database);
                // The drawn size is the full scaled, zoomed frame; it is not limited to one tile.
                var adjustedWidth = (characterModel?.SpriteFrameWidth * characterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom;
                var adjustedHeight = (characterModel?.SpriteFrameHeight * characterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom;
                if (!string.IsNullOrEmpty(characterModel?.Name) && characterModel?.IsSprite == true)
                {
                    if (!Textures.ContainsKey(characterModel.Name))
                        Textures.Add(characterModel.Name, new TextureResource(characterModel.Name));
                }

                var screenX = (doodad.Position.X - startX) * parameters.TileDimension - xOffset;
                var screenY = (doodad.Position.Z - startZ) * parameters.TileDimension - zOffset;
                // A sprite is drawn only when its cached texture's Value is not null; otherwise
                // the placeholder below is used. For non-sprite models the IsSprite test
                // short-circuits, so Textures is never indexed for them.
                if (!string.IsNullOrEmpty(characterModel?.Name) && characterModel.IsSprite && Textures[characterModel.Name].Value != null)
                {
                    screenX = MathF.Floor(screenX - adjustedWidth / 2 + parameters.TileComponentDimension);
                    screenY = MathF.Floor(screenY - adjustedHeight + parameters.TileComponentDimension);

                    // The source is always the first frame: the top-left cell of SpriteRegion,
                    // just inside its border.
                    GameAgent.Graphics.Draw(Textures[characterModel.Name], new Rectangle2D(characterModel.SpriteRegion.X + characterModel.SpriteBorderThickness, characterModel.SpriteRegion.Y + characterModel.SpriteBorderThickness, characterModel.SpriteFrameWidth, characterModel.SpriteFrameHeight), new Rectangle2D((int)screenX, (int)screenY, (int)adjustedWidth, (int)adjustedHeight), Color.White, characterModel.HueShift);
                }
                else
                {
                    // The placeholder is a quarter-opaque white tile with a white and black
                    // outline and a D label.
                    GameAgent.Graphics.Draw(GameAgent.Graphics.Pixel, new Rectangle2D((int)screenX, (int)screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger), Color.White.Multiply(1f, 1f, 1f, .25f));
                    RenderOutline2D(screenX, screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger);
                    if (rectangle.Height <= parameters.TileDimension && rectangle.Width <= parameters.TileDimension)
                        GameAgent.Graphics.DrawString(EmbeddedFontResource, "D", EmbeddedFont, new Point2D((int)(screenX + parameters.TileComponentDimensionAsInteger - rectangle.Width / 2), (int)(screenY + parameters.TileComponentDimensionAsInteger - rectangle.Height / 2)));
                }
            }
        }

        /// <summary>
        /// Renders the entities on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderEntities2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            // Measured once and shared by both passes below for the placeholder label.
            var rectangle = GameAgent.Graphics.MeasureString("E", EmbeddedFontResource);
            var colorMask = Color.White;
            var outerOutlineColor = Color.Black;

            colorMask = colorMask.Multiply(1f, 1f, 1f, parameters.Options.EntityAlphaMask);
            outerOutlineColor = outerOutlineColor.Multiply(1f, 1f, 1f, parameters.Options.EntityAlphaMask);

            // The placed entities are copied before sorting, so the map's list keeps its order.
            var entities = new List<RPGEntity>(parameters.Map.Entities);
            entities.Sort(Sorted2DPositionComparison.Instance);
            foreach (var entity in entities)
            {
                var screenX = (entity.Position.X - startX) * parameters.TileDimension - xOffset;
                var screenY = (entity.Position.Z - startZ) * parameters.TileDimension - zOffset;

                var entityScript = entity.Scripts?.Length > 0 ? entity.Scripts[0] as EntityScript : null;
                if (!string.IsNullOrEmpty(entityScript?.CharacterModel?.Name) && entityScript.CharacterModel.IsSprite)
                {
                    if (!Textures.ContainsKey(entityScript.CharacterModel.Name))
                        Textures.Add(entityScript.CharacterModel.Name, new TextureResource(entityScript.CharacterModel.Name));
                }

                // Bounds are at least one tile, as in GetEntitiesAtPointer.
                var entityWidth = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameWidth * entityScript?.CharacterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom);
                var entityHeight = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameHeight * entityScript?.CharacterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom);
                // Half sizes are converted from pixels to tiles for culling. Example: a 48x64 box
                // with TileDimension 32 gives 0.75 and 1.
                var halfEntityWidth = entityWidth / parameters.TileDimension / 2f;
                var halfEntityHeight = entityHeight / parameters.TileDimension / 2f;

                // Drawn when the box around the position overlaps the visible tile range.
                if (entity.Position.X + halfEntityWidth >= startX && entity.Position.X - halfEntityWidth <= endX
                    && entity.Position.Z + halfEntityHeight >= startZ && entity.Position.Z - halfEntityHeight <= endZ)
                {
                    RenderEntity2D(parameters, screenX, screenY, entityScript, entityWidth, entityHeight, rectangle, colorMask, outerOutlineColor);
                }
            }

            // Database references are drawn in a second pass after all placed entities and are
            // sorted separately.
            var entityReferences = new List<EntityReference>(parameters.Map.EntityReferences);
            entityReferences.Sort(Sorted2DPositionComparison.Instance);
            foreach (var entityReference in entityReferences)
            {
                var screenX = (entityReference.Position.X - startX) * parameters.TileDimension - xOffset;
                var screenY = (entityReference.Position.Z - startZ) * parameters.TileDimension - zOffset;

                var entityDatabase = RPGAgent.Database.Entities.GetValueAtIndexOrDefault(entityReference.Entity);
                var entityScript = entityDatabase?.Scripts?.Length > 0 ? entityDatabase.Scripts[0] as EntityScript : null;
                if (!string.IsNullOrEmpty(entityScript?.CharacterModel?.Name))
                {
                    if (!Textures.ContainsKey(entityScript.CharacterModel.Name))
                        Textures.Add(entityScript.CharacterModel.Name, new TextureResource(entityScript.CharacterModel.Name));
                }

                var entityWidth = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameWidth * entityScript?.CharacterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom);
                var entityHeight = Math.Max(parameters.TileDimension, (entityScript?.CharacterModel?.SpriteFrameHeight * entityScript?.CharacterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom);
                var halfEntityWidth = entityWidth / parameters.TileDimension / 2f;
                var halfEntityHeight = entityHeight / parameters.TileDimension / 2f;

                if (entityReference.Position.X + halfEntityWidth >= startX && entityReference.Position.X - halfEntityWidth <= endX
                    && entityReference.Position.Z + halfEntityHeight >= startZ && entityReference.Position.Z - halfEntityHeight <= endZ)
                {
                    RenderEntity2D(parameters, screenX, screenY, entityScript, entityWidth, entityHeight, rectangle, colorMask, outerOutlineColor);
                }
            }
        }

        /// <summary>
        /// Renders an entity on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="screenX">The screen X coordinate to use.</param>
        /// <param name="screenY">The screen Y coordinate to use.</param>
        /// <param name="entityScript">The entity script to use.</param>
        /// <param name="entityWidth">The width of the entity.</param>
        /// <param name="entityHeight">The height of the entity.</param>
        /// <param name="labelSize">The size of the label.</param>
        /// <param name="colorMask">The color mask to use.</param>
        /// <param name="outerColor">The outer color.</param>
        private void RenderEntity2D(MapEditorParameters parameters, float screenX, float screenY, EntityScript entityScript, float entityWidth, float entityHeight, Rectangle2D labelSize, Color colorMask, Color outerColor)
        {
            // The sprite path needs a sprite model whose cached texture has a Value. Both callers
            // add the texture to Textures first, so the indexer finds it.
            if (!string.IsNullOrEmpty(entityScript?.CharacterModel?.Name) && entityScript.CharacterModel.IsSprite && Textures[entityScript.CharacterModel.Name].Value != null)
            {
                // The sprite is centred on the point TileComponentDimension right of the tile's
                // left edge, and its bottom rests on the tile's bottom edge, so tall sprites
                // extend upward.
                screenX = MathF.Floor(screenX + parameters.TileComponentDimension - entityWidth / 2f);
                screenY = MathF.Floor(screenY + parameters.TileDimension - entityHeight);
                // The script's Direction picks the still frame to show.
                var source = GetDefaultCharacterModelFrame(entityScript.CharacterModel, entityScript.Direction);

                GameAgent.Graphics.Draw(Textures[entityScript.CharacterModel.Name], source, new Rectangle2D((int)screenX, (int)screenY, (int)entityWidth, (int)entityHeight), colorMask, entityScript.CharacterModel.HueShift);
                RenderOutline2D(screenX, screenY, (int)entityWidth, (int)entityHeight, colorMask, outerColor);
            }
            else
            {
                // Without a usable sprite, a faded one-tile placeholder with an outline and an E
                // label stands in.
                GameAgent.Graphics.Draw(GameAgent.Graphics.Pixel, new Rectangle2D((int)screenX, (int)screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger), Color.White.Multiply(1f, 1f, 1f, .25f));
                RenderOutline2D(screenX, screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger, colorMask, outerColor);
                if (labelSize.Height <= parameters.TileDimension && labelSize.Width <= parameters.TileDimension)
                    GameAgent.Graphics.DrawString(EmbeddedFontResource, "E", EmbeddedFont, new Point2D((int)(screenX + parameters.TileComponentDimensionAsInteger - labelSize.Width / 2), (int)(screenY + parameters.TileComponentDimensionAsInteger - labelSize.Height / 2)));
            }
        }

        /// <summary>
        /// Renders the grid lines on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderGridLines2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            // minimumX is where horizontal lines begin. It is 0 when the view starts inside the
            // map and the map's left edge when the view starts left of it. Past the viewport when
            // startX is beyond the map width. Example: startX -2, TileDimension 32 and xOffset 0
            // give 64.
            var minimumX = startX > 0 ? (startX > parameters.Map.Width ? parameters.Viewport.Width + 1 : 0) : ((endX >= 0 ? (int)MathF.Floor((0 - startX) * parameters.TileDimension - xOffset) : 0));
            var minimumZ = startZ > 0 ? (startZ > parameters.Map.Height ? parameters.Viewport.Height + 1 : 0) : ((endZ >= 0 ? (int)MathF.Floor((0 - startZ) * parameters.TileDimension - zOffset) : 0));
            var maximumX = endX < 0 ? 0 : (endX > parameters.Map.Width ? parameters.Viewport.Width : (int)MathF.Floor((endX - startX) * parameters.TileDimension - xOffset));
            var maximumZ = endZ < 0 ? 0 : (endZ > parameters.Map.Height ? parameters.Viewport.Height : (int)MathF.Floor((endZ - startZ) * parameters.TileDimension - zOffset));
            var xDimension = maximumX - minimumX;
            var zDimension = maximumZ - minimumZ;

            // First pass: 3-pixel black bands at each tile row boundary from 0 to Map.Height.
            // Advanced mode adds a band at the component boundary between rows.
            for (var z = startZ; z <= endZ; z++)
            {
                if ((z < 0) || z > parameters.Map.Height)
                    continue;

                var screenY = (int)MathF.Floor((z - startZ) * parameters.TileDimension - zOffset);
                GameAgent.Graphics.Fill(new Rectangle2D(minimumX, screenY - 1, xDimension, 3), Color.Black);
                if (parameters.Options.IsAdvancedMode)
                {
                    if (z > 0)
                    {
                        screenY = (int)MathF.Floor((z - startZ) * parameters.TileDimension - zOffset - parameters.TileComponentDimension);
                        GameAgent.Graphics.Fill(new Rectangle2D(minimumX, screenY - 1, xDimension, 3), Color.Black);
                    }
                }
            }

            // Second pass: vertical black bands, each with a 1-pixel white centre line. All black
            // bands are issued before any white horizontal line.
            for (var x = startX; x <= endX; x++)
            {
                if ((x < 0) || x > parameters.Map.Width)
                    continue;

                var screenX = (int)MathF.Floor((x - startX) * parameters.TileDimension - xOffset);
                GameAgent.Graphics.Fill(new Rectangle2D(screenX - 1, minimumZ, 3, zDimension), Color.Black);
                if (parameters.Options.IsAdvancedMode)
                {
                    if (x > 0)
                    {
                        screenX = (int)MathF.Floor((x - startX) * parameters.TileDimension - xOffset - parameters.TileComponentDimension);
                        GameAgent.Graphics.Fill(new Rectangle2D(screenX - 1, minimumZ, 3, zDimension), Color.Black);
                        GameAgent.Graphics.Fill(new Rectangle2D(screenX, minimumZ, 1, zDimension), Color.White);
                        // Moves screenX back to the tile boundary so the white line below lands on
                        // it.
                        screenX = (int)MathF.Floor((x - startX) * parameters.TileDimension - xOffset);
                    }
                    GameAgent.Graphics.Fill(new Rectangle2D(screenX, minimumZ, 1, zDimension), Color.White);
                }
            }

            // Third pass: the white horizontal centre lines come last, so they cross over the
            // vertical black bands.
            for (var z = startZ; z <= endZ; z++)
            {
                if ((z < 0) || z > parameters.Map.Height)
                    continue;

                var screenY = (int)MathF.Floor((z - startZ) * parameters.TileDimension - zOffset);
                GameAgent.Graphics.Fill(new Rectangle2D(minimumX, screenY, xDimension, 1), Color.White);
                if (parameters.Options.IsAdvancedMode)
                {
                    if (z > 0)
                    {
                        screenY = (int)MathF.Floor((z - startZ) * parameters.TileDimension - zOffset - parameters.TileComponentDimension);
                        GameAgent.Graphics.Fill(new Rectangle2D(minimumX, screenY, xDimension, 1), Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the lights on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderLights2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            // Measures the L label once for centring.
            var rectangle = GameAgent.Graphics.MeasureString("L", EmbeddedFontResource);
            var lights = new List<LightDefinition>(parameters.Map.Lights);
            lights.Sort(Sorted2DPositionComparison.Instance);
            foreach (var light in lights)
            {
                var screenX = (light.Position.X - startX) * parameters.TileDimension - xOffset;
                var screenY = (light.Position.Z - startZ) * parameters.TileDimension - zOffset;
                // Both radii are converted from tiles to pixels.
                var screenMinimumRadius = light.MinimumRadius * parameters.TileDimension;
                var screenMaximumRadius = light.MaximumRadius * parameters.TileDimension;

                // Culling widens the visible range by screenMaximumRadius around the light's
                // position.
                if (light.Position.X + screenMaximumRadius >= startX && light.Position.X - screenMaximumRadius <= endX
                    && light.Position.Z + screenMaximumRadius >= startZ && light.Position.Z - screenMaximumRadius <= endZ)
                {
                    // The centre moves to the point TileComponentDimension inside the tile, where
                    // both circles and the label are drawn.
                    screenX += parameters.TileComponentDimensionAsInteger;
                    screenY += parameters.TileComponentDimensionAsInteger;

                    // Both circles use Math.Max(CircleStrokes, MaximumRadius, CircleStrokes *
                    // Zoom) segments. Example: zoom 2 and radius 5 give 32.
                    GameAgent.Graphics.DrawCircle(new Point2D((int)screenX, (int)screenY), screenMinimumRadius, (int)Math.Max(CircleStrokes, Math.Max(light.MaximumRadius, CircleStrokes * parameters.Zoom)), light.Color);
                    GameAgent.Graphics.DrawCircle(new Point2D((int)screenX, (int)screenY), screenMaximumRadius, (int)Math.Max(CircleStrokes, Math.Max(light.MaximumRadius, CircleStrokes * parameters.Zoom)), light.Color);
                    // The shared font's color is switched to the light's color for the L label and
                    // then put back, because EmbeddedFont also draws the other labels.
                    var oldColor = EmbeddedFont.Color;
                    EmbeddedFont.Color = light.Color;
                    GameAgent.Graphics.DrawString(EmbeddedFontResource, "L", EmbeddedFont, new Point2D((int)(screenX - rectangle.Width / 2), (int)(screenY - rectangle.Height / 2)));
                    EmbeddedFont.Color = oldColor;
                }
            }
        }

        /// <summary>
        /// Renders a numeric layer on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        /// <param name="layer">The layer to use.</param>
        /// <param name="alphaMask">The alpha mask to use.</param>
        /// <param name="valueMethod">The method to use for getting the value of a tile.</param>
        private void RenderNumericLayer2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset, MapLayer layer, float alphaMask, Func<Tile, int> valueMethod)
        {
            // Both numeric fonts are faded by alphaMask for this overlay, and their colors are
            // restored after the loops.
            var temporaryColor = NumericOutlineEmbeddedFont.Color;
            var originalColor = NumericEmbeddedFont.Color;
            NumericEmbeddedFont.Color = NumericEmbeddedFont.Color.Multiply(1f, 1f, 1f, alphaMask);
            NumericOutlineEmbeddedFont.Color = NumericOutlineEmbeddedFont.Color.Multiply(1f, 1f, 1f, alphaMask);

            for (var z = startZ; z <= endZ; z++)
            {
                for (var x = startX; x <= endX; x++)
                {
                    var point = new Point2D(x, z);
                    var tile = layer.Get(x, z);
                    if (parameters.BaseLayerOperation?.Tiles.ContainsKey(point) ?? false)
                        tile = parameters.BaseLayerOperation.Tiles[point];

                    if (tile == null)
                        continue;

                    // Values of 0 or less draw nothing. Render2D passes either Region or the
                    // integer part of Height.
                    var value = valueMethod.Invoke(tile);
                    if (value <= 0)
                        continue;

                    var screenX = MathF.Floor((x - startX) * parameters.TileDimension - xOffset);
                    var screenY = MathF.Floor((z - startZ) * parameters.TileDimension - zOffset);
                    // The palette index is value - 1, wrapped by the palette length. Value 1 takes
                    // the first color, and with an 8-color palette value 9 takes it again.
                    var backgroundColor = MapEditorTilesetSelection.NumericBackgroundColorPalette[(value - 1) % MapEditorTilesetSelection.NumericBackgroundColorPalette.Length];
                    backgroundColor = backgroundColor.Multiply(1f, 1f, 1f, alphaMask);

                    // Positions are floored and sizes rounded up, so fractional tile sizes do not
                    // leave gaps between neighbouring fills.
                    GameAgent.Graphics.Fill(new Rectangle2D((int)screenX, (int)screenY, (int)MathF.Ceiling(parameters.TileDimension), (int)MathF.Ceiling(parameters.TileDimension)), backgroundColor);
                    string text = $"{value}";

                    // The outline text is drawn first and the inner text second, both centred on
                    // the same point.
                    var outerRectangle = GameAgent.Graphics.MeasureString(text, NumericOutlineEmbeddedFontResource);
                    GameAgent.Graphics.DrawString(NumericOutlineEmbeddedFontResource, text, NumericOutlineEmbeddedFont, new Point2D((int)MathF.Floor(screenX + parameters.TileComponentDimension - outerRectangle.Width / 2), (int)MathF.Floor(screenY + parameters.TileComponentDimension - outerRectangle.Height / 2)));
                    var innerRectangle = GameAgent.Graphics.MeasureString(text, NumericEmbeddedFontResource);
                    GameAgent.Graphics.DrawString(NumericEmbeddedFontResource, text, NumericEmbeddedFont, new Point2D((int)MathF.Floor(screenX + parameters.TileComponentDimension - innerRectangle.Width / 2), (int)MathF.Floor(screenY + parameters.TileComponentDimension - innerRectangle.Height / 2)));
                }
            }

            NumericOutlineEmbeddedFont.Color = temporaryColor;
            NumericEmbeddedFont.Color = originalColor;
        }

        /// <summary>
        /// Renders an outline on the screen.
        /// </summary>
        /// <param name="screenToolScreenX">The screen X coordinate to use.</param>
        /// <param name="screenToolScreenY">The screen Y coordinate to use.</param>
        /// <param name="dimensionX">The X dimension to use.</param>
        /// <param name="dimensionY">The Y dimension to use.</param>
        private void RenderOutline2D(float screenToolScreenX, float screenToolScreenY, int dimensionX, int dimensionY)
            => RenderOutline2D(screenToolScreenX, screenToolScreenY, dimensionX, dimensionY, Color.White, Color.Black);

        /// <summary>
        /// Renders an outline on the screen.
        /// </summary>
        /// <param name="screenToolScreenX">The screen X coordinate to use.</param>
        /// <param name="screenToolScreenY">The screen Y coordinate to use.</param>
        /// <param name="dimensionX">The X dimension to use.</param>
        /// <param name="dimensionY">The Y dimension to use.</param>
        /// <param name="innerColor">The rectangular inner color to use.</param>
        /// <param name="outerColor">The rectangular outer color to use.</param>
        private void RenderOutline2D(float screenToolScreenX, float screenToolScreenY, int dimensionX, int dimensionY, Color innerColor, Color outerColor)
        {
            // Draws four 3-pixel outer bars along the edges, then four 1-pixel inner lines inset
            // by one pixel so each runs down the middle of its bar. Example: a 32-pixel box has
            // outer bars at pixels 0-2 and 29-31 and inner lines at 1 and 30.
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX, (int)screenToolScreenY, dimensionX, 3), outerColor);
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX, (int)screenToolScreenY, 3, dimensionY), outerColor);
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX + dimensionX - 3, (int)screenToolScreenY, 3, dimensionY), outerColor);
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX, (int)screenToolScreenY + dimensionY - 3, dimensionX, 3), outerColor);
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX + 1, (int)screenToolScreenY + 1, dimensionX - 2, 1), innerColor);
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX + 1, (int)screenToolScreenY + 1, 1, dimensionY - 2), innerColor);
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX + dimensionX - 2, (int)screenToolScreenY + 1, 1, dimensionY - 2), innerColor);
            GameAgent.Graphics.Fill(new Rectangle2D((int)screenToolScreenX + 1, (int)screenToolScreenY + dimensionY - 2, dimensionX - 2, 1), innerColor);
        }

        /// <summary>
        /// Renders a parallax layer on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        /// <param name="layer">The layer to use.</param>
        /// <param name="colorMask">The color mask to use.</param>
        private void RenderParallaxLayer2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset, MapLayer layer, Color colorMask)
        {
            // Adds the parallax sprite to the Textures cache under its name when it is a sprite.
            // Later frames find it already there.
            if (!string.IsNullOrEmpty(layer.ParallaxSource?.Name) && layer.ParallaxSource?.IsSprite == true)
            {
                if (!Textures.ContainsKey(layer.ParallaxSource?.Name))
                    Textures.Add(layer.ParallaxSource.Name, new TextureResource(layer.ParallaxSource.Name));
            }
        }

        /// <summary>
        /// Renders the selection rectangle on screen.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderSelection2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            // Nothing is drawn in Tile mode with no tile selection and no drag start, in Doodad
            // mode with no doodad, or in Entity, Lighting and Battle modes with no drag start.
            if (!((parameters.Options.ContextMode == MapEditorContextMode.Tile && parameters.Selection.Tiles == null && parameters.Selection.Start == null)
                || (parameters.Options.ContextMode == MapEditorContextMode.Doodad && parameters.Selection.Doodad == null)
                || ((parameters.Options.ContextMode == MapEditorContextMode.Entity || parameters.Options.ContextMode == MapEditorContextMode.Lighting || parameters.Options.ContextMode == MapEditorContextMode.Battle) && parameters.Selection.Start == null)))
            {
                var screenX = 0;
                var screenY = 0;

                var width = 0f;
                var height = 0f;

                // Positions are in tiles, or in components in advanced mode, where startX and
                // startZ are doubled to match.
                var dimension = parameters.Options.IsAdvancedMode ? parameters.TileComponentDimension : parameters.TileDimension;
                if (parameters.Options.ContextMode == MapEditorContextMode.Tile)
                {
                    // A drag anchors at the smaller corner of start and end. The size comes from
                    // the selected tile block, or 2 components (one normal tile) when there is
                    // none.
                    if (parameters.Selection.Start != null)
                    {
                        screenX = (int)((int)(Math.Min(parameters.Selection.Start?.X ?? float.MaxValue, parameters.Selection.End?.X ?? float.MaxValue) - startX * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - xOffset);
                        screenY = (int)((int)(Math.Min(parameters.Selection.Start?.Z ?? float.MaxValue, parameters.Selection.End?.Z ?? float.MaxValue) - startZ * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - zOffset);

                        width = parameters.Selection.Tiles?.Width ?? 2;
                        height = parameters.Selection.Tiles?.Height ?? 2;
                    }
                    else
                    {
                        // Without a drag the outline follows the pointer. A missing pointer
                        // location means there is no map, so nothing is drawn.
                        var tileCoordPointerLocation = GetTileCoordinatePointerLocation(parameters);
                        if (tileCoordPointerLocation == null)
                            return;

                        screenX = (int)((int)(tileCoordPointerLocation?.X - startX * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - xOffset);
                        screenY = (int)((int)(tileCoordPointerLocation?.Z - startZ * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - zOffset);

                        // The default brush is one component in advanced mode and two components,
                        // one tile, otherwise.
                        if (parameters.Selection.Tiles == null)
                            width = height = parameters.Options.IsAdvancedMode ? 1 : 2;
                        else
                        {
                            width = parameters.Selection.Tiles.Width;
                            height = parameters.Selection.Tiles.Height;
                        }
                    }

                    // A terraforming tileset selection is forced to 2x2 components in normal mode.
                    if (!parameters.Options.IsAdvancedMode && (parameters.Selection.Tiles?.IsTilesetSelection == true && parameters.Selection.Tiles.Tileset?.IsTerraforming == true))
                        width = height = 2;
                }
                else if (parameters.Options.ContextMode == MapEditorContextMode.Doodad && parameters.Selection.Doodad != null && parameters.Selection.GrabbedObject == null)
                {
                    // The doodad preview size is the Visual frame, scaled and zoomed, in pixels,
                    // and centred on the pointer. Grid lock snaps the centre to the middle of the
                    // pointer's cell (floor plus 0.5).
                    var pointerPosition = GetTileCoordinatePointerLocation(parameters);
                    width = parameters.Selection.Doodad.Visual.SpriteFrameWidth * parameters.Selection.Doodad.Visual.Scale.X * parameters.Zoom;
                    height = parameters.Selection.Doodad.Visual.SpriteFrameHeight * parameters.Selection.Doodad.Visual.Scale.Z * parameters.Zoom;

                    if (parameters.Options.IsObjectPlacementLockedToGrid)
                    {
                        screenX = (int)((MathF.Floor(pointerPosition?.X ?? 0) + 0.5f - startX * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - xOffset - width / 2f);
                        screenY = (int)((MathF.Floor(pointerPosition?.Z ?? 0) + 0.5f - startZ * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - zOffset - height / 2f);
                    }
                    else
                    {
                        screenX = (int)((pointerPosition?.X - startX * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - xOffset - width / 2f);
                        screenY = (int)((pointerPosition?.Z - startZ * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - zOffset - height / 2f);
                    }
                }
                else if (parameters.Options.ContextMode == MapEditorContextMode.Entity || parameters.Options.ContextMode == MapEditorContextMode.Lighting || parameters.Options.ContextMode == MapEditorContextMode.Battle)
                {
                    // In these modes a grabbed object hides the rectangle.
                    if (parameters.Selection.GrabbedObject != null)
                        return;

                    screenX = (int)((int)(Math.Min(parameters.Selection.Start?.X ?? float.MaxValue, parameters.Selection.End?.X ?? float.MaxValue) - startX * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - xOffset);
                    screenY = (int)((int)(Math.Min(parameters.Selection.Start?.Z ?? float.MaxValue, parameters.Selection.End?.Z ?? float.MaxValue) - startZ * (parameters.Options.IsAdvancedMode ? 2 : 1)) * dimension - zOffset);

                    // Counts components the same way as GetSelectionRectangle2D, but a drag adds 2
                    // components in both modes.
                    width = 1;
                    var widthDifference = (int)parameters.Selection.End?.X - (int)parameters.Selection.Start?.X;
                    width = MathF.Max(width, Math.Abs(widthDifference)) * (parameters.Options.IsAdvancedMode ? 1 : 2);
                    height = 1;
                    var heightDifference = (int)parameters.Selection.End?.Z - (int)parameters.Selection.Start?.Z;
                    height = MathF.Max(height, Math.Abs(heightDifference)) * (parameters.Options.IsAdvancedMode ? 1 : 2);

                    if (!parameters.Selection.Start.Value.Equals(parameters.Selection.End.Value))
                    {
                        width += 2f;
                        height += 2f;
                    }
                }
                // Only the non-doodad sizes are in components and need converting to pixels; the
                // doodad size is already in pixels.
                if (parameters.Options.ContextMode != MapEditorContextMode.Doodad)
                {
                    width = (int)(width * parameters.TileComponentDimension);
                    height = (int)(height * parameters.TileComponentDimension);
                }
                RenderOutline2D(screenX, screenY, (int)width, (int)height);
            }
        }

        /// <summary>
        /// Renders a shape layer on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        /// <param name="layer">The layer to use.</param>
        private void RenderShapeLayer2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset, MapLayer layer)
        {
            var colorMask = Color.White.Multiply(1f, 1f, 1f, parameters.Options.ShapeAlphaMask);
            for (var z = startZ; z <= endZ; z++)
            {
                for (var x = startX; x <= endX; x++)
                {
                    var point = new Point2D(x, z);
                    var tile = layer.Get(x, z);
                    if (parameters.BaseLayerOperation?.Tiles.ContainsKey(point) ?? false)
                        tile = parameters.BaseLayerOperation.Tiles[point];

                    if (tile == null)
                        continue;

                    // Shape 0 draws nothing. The shapes texture is a strip of square cells as wide
                    // as the texture is high, so shape n is the cell at x = n * Height. Example: a
                    // 16-pixel-high strip puts shape 3 at x 48.
                    if (tile.Shape > 0)
                    {
                        var screenX = MathF.Floor((x - startX) * parameters.TileDimension - xOffset);
                        var screenY = MathF.Floor((z - startZ) * parameters.TileDimension - zOffset);
                        GameAgent.Graphics.Draw(ShapesTexture, new Rectangle2D(tile.Shape * ShapesTexture.Height, 0, ShapesTexture.Height, ShapesTexture.Height), new Rectangle2D((int)screenX, (int)screenY, (int)MathF.Ceiling(parameters.TileDimension), (int)MathF.Ceiling(parameters.TileDimension)), colorMask);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the starting position on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderStartPosition2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            // The marker appears only on the map set as the new-game start map.
            if (RPGAgent.Database.System.SceneNewGame.StartMap != parameters.Map.ID)
                return;

            var position = RPGAgent.Database.System.SceneNewGame.StartMapPosition;
            var innerColor = Color.White;
            var outerColor = Color.Black;

            innerColor = innerColor.Multiply(1f, 1f, 1f, parameters.Options.EntityAlphaMask);
            outerColor = outerColor.Multiply(1f, 1f, 1f, parameters.Options.EntityAlphaMask);

            var screenX = (position.X - startX) * parameters.TileDimension - xOffset;
            var screenY = (position.Z - startZ) * parameters.TileDimension - zOffset;

            // Culling uses a half-tile margin around the start position.
            if (position.X + .5f >= startX && position.X - .5f <= endX
                && position.Z + .5f >= startZ && position.Z - .5f <= endZ)
            {
                GameAgent.Graphics.Draw(PartyStartTexture, new Rectangle2D((int)screenX, (int)screenY, (int)parameters.TileDimension, (int)parameters.TileDimension), innerColor);
                RenderOutline2D(screenX, screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger, innerColor, outerColor);
            }
        }

        /// <summary>
        /// Renders a tile component in a manner stretched to fit the screen.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="screenX">The screen X coordinate to use.</param>
        /// <param name="screenY">The screen Y coordinate to use.</param>
        /// <param name="slotIndex">The tileset slot index.</param>
        /// <param name="sourceX">The source X coordinate to use.</param>
        /// <param name="sourceY">The source Y coordinate to use.</param>
        /// <param name="colorMask">The color mask to use.</param>
        /// <param name="isHorizontalEnd">A value indicating whether or not this is the eastern component of the quadruple.</param>
        /// <param name="isVerticalEnd">A value indicating whether or not this is the southern side of the quadruple.</param>
        private void RenderTileComponent2D(MapEditorParameters parameters, float screenX, float screenY, int slotIndex, int sourceX, int sourceY, Color colorMask, bool isHorizontalEnd = false, bool isVerticalEnd = false)
        {
            // A slot index outside TilesetDetails, such as a negative one, means this quadrant has
            // nothing to draw.
            if (slotIndex < 0 || slotIndex >= TilesetDetails.Length)
                return;

            var animatedDetails = TilesetDetails[slotIndex].Key as AnimatedTilesetDetails;
            if (animatedDetails != null)
            {
                // Animated tilesets group rows in bands of frameStride rows (2, or 6 when
                // terraforming), with bands Frames * frameStride rows apart, so each row is
                // remapped into its band's first frame. Example: 3 frames, not terraforming, jump
                // 6: sourceY 3 becomes 3 / 2 * 6 + 3 % 2 = 7.
                var frameStride = 2 * (animatedDetails.IsTerraforming ? 3 : 1);
                var jumpLength = animatedDetails.Frames * frameStride;
                sourceY = sourceY / frameStride * jumpLength + sourceY % frameStride;
            }

            int destinationX, destinationY, destinationWidth, destinationHeight;
            // Rounding keeps the two halves of a tile flush. The first half floors its start and
            // rounds its width up to reach the fractional edge; the second rounds its start up and
            // floors its width. Example: screenX 10.4 and TileComponentDimension 16 put the west
            // half at 10 with width 17 and the east half at 27 with width 16.
            if (isHorizontalEnd)
            {
                screenX += parameters.TileComponentDimension;
                destinationX = (int)MathF.Ceiling(screenX);
                destinationWidth = (int)MathF.Floor(parameters.TileComponentDimension);
            }
            else
            {
                destinationX = (int)MathF.Floor(screenX);
                destinationWidth = (int)MathF.Ceiling(screenX + parameters.TileComponentDimension - destinationX);
            }
            if (isVerticalEnd)
            {
                screenY += parameters.TileComponentDimension;
                destinationY = (int)MathF.Ceiling(screenY);
                destinationHeight = (int)MathF.Floor(parameters.TileComponentDimension);
            }
            else
            {
                destinationY = (int)MathF.Floor(screenY);
                destinationHeight = (int)MathF.Ceiling(screenY + parameters.TileComponentDimension - destinationY);
            }

            // Source cells are Tile.ComponentDimension squares in the slot's texture, addressed by
            // component column and row.
            var source = new Rectangle2D(sourceX * Tile.ComponentDimension, sourceY * Tile.ComponentDimension, Tile.ComponentDimension, Tile.ComponentDimension);
            var destination = new Rectangle2D(destinationX, destinationY, destinationWidth, destinationHeight);
            GameAgent.Graphics.Draw(TilesetDetails[slotIndex].Value, source, destination, colorMask);
        }

        /// <summary>
        /// Renders the tiles on the map in a per layer level.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        /// <param name="layer">The layer to use.</param>
        /// <param name="colorMask">The color mask to use.</param>
        private void RenderTileLayer2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset, MapLayer layer, Color colorMask)
        {
            for (var z = startZ; z <= endZ; z++)
            {
                for (var x = startX; x <= endX; x++)
                {
                    var point = new Point2D(x, z);
                    var tile = layer.Get(x, z);
                    // Locked layers show only stored tiles. On unlocked layers, a pending tile for
                    // this point in the lower, base or upper operation that targets this layer
                    // replaces the stored one.
                    if (!layer.IsLocked)
                    {
                        if (layer == parameters.LowerLayerOperation?.Layer && parameters.LowerLayerOperation.Tiles.ContainsKey(point))
                        {
                            tile = parameters.LowerLayerOperation.Tiles[point];
                        }
                        else if (layer == parameters.BaseLayerOperation?.Layer && parameters.BaseLayerOperation.Tiles.ContainsKey(point))
                        {
                            tile = parameters.BaseLayerOperation.Tiles[point];
                        }
                        else if (layer == parameters.UpperLayerOperation?.Layer && parameters.UpperLayerOperation.Tiles.ContainsKey(point))
                        {
                            tile = parameters.UpperLayerOperation.Tiles[point];
                        }
                    }

                    // Null and empty tiles draw nothing.
                    if (tile == null || tile.IsEmpty)
                        continue;

                    var screenX = (x - startX) * parameters.TileDimension - xOffset;
                    var screenY = (z - startZ) * parameters.TileDimension - zOffset;

                    // Each tile is four separately sourced components: NW at the tile's corner, NE
                    // shifted right, SW shifted down and SE shifted both ways.
                    RenderTileComponent2D(parameters, screenX, screenY, tile.NorthwestSource, tile.Northwest.X, tile.Northwest.Y, colorMask);
                    RenderTileComponent2D(parameters, screenX, screenY, tile.NortheastSource, tile.Northeast.X, tile.Northeast.Y, colorMask, true, false);
                    RenderTileComponent2D(parameters, screenX, screenY, tile.SouthwestSource, tile.Southwest.X, tile.Southwest.Y, colorMask, false, true);
                    RenderTileComponent2D(parameters, screenX, screenY, tile.SoutheastSource, tile.Southeast.X, tile.Southeast.Y, colorMask, true, true);
                }
            }
        }

        /// <summary>
        /// Renders the vehicles on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="startX">The starting X coordinate to use.</param>
        /// <param name="startZ">The starting Z coordinate to use.</param>
        /// <param name="endX">The ending X coordinate to use.</param>
        /// <param name="endZ">The ending Z coordinate to use.</param>
        /// <param name="xOffset">The X offset to use.</param>
        /// <param name="zOffset">The Z offset to use.</param>
        private void RenderVehicles2D(MapEditorParameters parameters, int startX, int startZ, int endX, int endZ, float xOffset, float zOffset)
        {
            var rectangle = GameAgent.Graphics.MeasureString("V", EmbeddedFontResource);
            var colorMask = Color.White;
            var outerOutlineColor = Color.Black;

            colorMask = colorMask.Multiply(1f, 1f, 1f, parameters.Options.EntityAlphaMask);
            outerOutlineColor = outerOutlineColor.Multiply(1f, 1f, 1f, parameters.Options.EntityAlphaMask);

            var vehicleConfigurations = parameters.Map.VehicleConfigurations;
            // The configurations are sorted with Sorted2DPositionComparison before drawing.
            vehicleConfigurations.Sort(Sorted2DPositionComparison.Instance);
            foreach (var vehicleReference in vehicleConfigurations)
            {
                var screenX = (vehicleReference.Position.X - startX) * parameters.TileDimension - xOffset;
                var screenY = (vehicleReference.Position.Z - startZ) * parameters.TileDimension - zOffset;

                var vehicle = RPGAgent.Database.Vehicles.GetValueAtIndexOrDefault(vehicleReference.Vehicle);
                // The idle model's texture is cached whenever the model has a name, sprite or not.
                if (!string.IsNullOrEmpty(vehicle?.IdleCharacterModel?.Name))
                {
                    if (!Textures.ContainsKey(vehicle.IdleCharacterModel.Name))
                        Textures.Add(vehicle.IdleCharacterModel.Name, new TextureResource(vehicle.IdleCharacterModel.Name));
                }

                // Bounds are at least one tile, as for entities, and half sizes in tiles are used
                // for culling.
                var vehicleWidth = Math.Max(parameters.TileDimension, (vehicle?.IdleCharacterModel?.SpriteFrameWidth * vehicle?.IdleCharacterModel?.Scale.X ?? parameters.TileDimension) * parameters.Zoom);
                var vehicleHeight = Math.Max(parameters.TileDimension, (vehicle?.IdleCharacterModel?.SpriteFrameHeight * vehicle?.IdleCharacterModel?.Scale.Z ?? parameters.TileDimension) * parameters.Zoom);
                var halfVehicleWidth = vehicleWidth / parameters.TileDimension / 2f;
                var halfVehicleHeight = vehicleHeight / parameters.TileDimension / 2f;

                if (vehicleReference.Position.X + halfVehicleWidth >= startX && vehicleReference.Position.X - halfVehicleWidth <= endX
                    && vehicleReference.Position.Z + halfVehicleHeight >= startZ && vehicleReference.Position.Z - halfVehicleHeight <= endZ)
                {
                    RenderVehicle2D(parameters, screenX, screenY, vehicle, vehicleWidth, vehicleHeight, rectangle, colorMask, outerOutlineColor);
                }
            }
        }

        /// <summary>
        /// Renders a vehicle on the map.
        /// </summary>
        /// <param name="parameters">The parameters to use.</param>
        /// <param name="screenX">The screen X coordinate to use.</param>
        /// <param name="screenY">The screen Y coordinate to use.</param>
        /// <param name="vehicle">The vehicle to use.</param>
        /// <param name="vehicleWidth">The width of the vehicle.</param>
        /// <param name="vehicleHeight">The height of the vehicle.</param>
        /// <param name="labelSize">The size of the label.</param>
        /// <param name="colorMask">The color mask to use.</param>
        /// <param name="outerColor">The outer color.</param>
        private void RenderVehicle2D(MapEditorParameters parameters, float screenX, float screenY, Vehicle vehicle, float vehicleWidth, float vehicleHeight, Rectangle2D labelSize, Color colorMask, Color outerColor)
        {
            // The faded placeholder tile and its outline are drawn for every vehicle, before any
            // sprite.
            GameAgent.Graphics.Draw(GameAgent.Graphics.Pixel, new Rectangle2D((int)screenX, (int)screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger), Color.White.Multiply(1f, 1f, 1f, .25f));
            RenderOutline2D(screenX, screenY, parameters.TileDimensionAsInteger, parameters.TileDimensionAsInteger, colorMask, outerColor);
            // The sprite uses the idle model's southwest-facing still frame and the same
            // bottom-centre anchor as entities.
            if (vehicle != null && !string.IsNullOrEmpty(vehicle.IdleCharacterModel?.Name) && Textures[vehicle.IdleCharacterModel.Name].Value != null)
            {
                screenX = MathF.Floor(screenX + parameters.TileComponentDimension - vehicleWidth / 2f);
                screenY = MathF.Floor(screenY + parameters.TileDimension - vehicleHeight);
                var frame = GetDefaultCharacterModelFrame(vehicle.IdleCharacterModel, CardinalDirection.Southwest);

                GameAgent.Graphics.Draw(Textures[vehicle.IdleCharacterModel.Name], frame, new Rectangle2D((int)screenX, (int)screenY, (int)vehicleWidth, (int)vehicleHeight), colorMask, vehicle.IdleCharacterModel.HueShift);
                RenderOutline2D(screenX, screenY, (int)vehicleWidth, (int)vehicleHeight, colorMask, outerColor);
            }

            // The V label is placed using screenX and screenY after any sprite adjustment. With a
            // sprite, it is positioned relative to the sprite box rather than the tile.
            if (labelSize.Height <= parameters.TileDimension && labelSize.Width <= parameters.TileDimension)
                GameAgent.Graphics.DrawString(EmbeddedFontResource, "V", EmbeddedFont, new Point2D((int)(screenX + parameters.TileComponentDimensionAsInteger - labelSize.Width / 2), (int)(screenY + parameters.TileComponentDimensionAsInteger - labelSize.Height / 2)));
        }

        #endregion
    }
}

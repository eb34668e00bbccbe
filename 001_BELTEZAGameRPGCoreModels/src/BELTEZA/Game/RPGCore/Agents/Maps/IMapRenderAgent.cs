using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Agents.Maps
{
    /// <summary>
    /// Represents a map render agent.
    /// </summary>
    public interface IMapRenderAgent : ICoreInterface, IDisposable
    {
        /// <summary>
        /// The offset for a 2D render.
        /// </summary>
        public const float OffsetFor2D = 0.5f;

        /// <summary>
        /// The actors of the map render agent.
        /// </summary>
        IReadOnlyList<IActor> Actors { get; set; }

        /// <summary>
        /// The ambient light color of the map render agent.
        /// </summary>
        Color AmbientLightColor { get; set; }

        /// <summary>
        /// The camera position of the map render agent.
        /// </summary>
        Vector3D CameraPosition { get; }

        /// <summary>
        /// The fake 2D clamped camera position of the map render agent.
        /// </summary>
        Vector3D ClampedCameraPosition { get; }

        /// <summary>
        /// The directional light color of the map render agent.
        /// </summary>
        Color DirectionalLightColor { get; set; }

        /// <summary>
        /// The directional light direction of the map render agent.
        /// </summary>
        Vector3D DirectionalLightDirection { get; set; }

        /// <summary>
        /// The doodads of the map render agent.
        /// </summary>
        IReadOnlyList<IDoodadInstance> Doodads { get; }

        /// <summary>
        /// Represents whether or not lighting is being overridden.
        /// </summary>
        bool IsLightingEnabled { get; set; }

        /// <summary>
        /// Represents whether or not the map render agent is currently rendering lighting.
        /// </summary>
        bool IsRenderingLight { get; }

        /// <summary>
        /// The map of the map render agent.
        /// </summary>
        Map Map { get; }

        /// <summary>
        /// Adds an actor to the map render agent.
        /// </summary>
        /// <param name="actor">The actor.</param>
        void AddActor(IActor actor);

        /// <summary>
        /// Changes the tileset texture of the map render agent for a given slot.
        /// </summary>
        /// <param name="tilesetSlot">The tileset slot.</param>
        /// <param name="source">The texture path source.</param>
        void ChangeTilesetTexture(int tilesetSlot, string source);

        /// <summary>
        /// Changes the tileset texture of the map render agent for all tilesets.
        /// </summary>
        /// <param name="tilesetIndex">The index of the tileset.</param>
        void ChangeTilesetTextures(int tilesetIndex);

        /// <summary>
        /// Finalizes the rendering process completely and cuts all display to black.
        /// </summary>
        void FinalizeRendering();

        /// <summary>
        /// Generates the doodad from a doodad reference point and a map.
        /// </summary>
        /// <param name="doodad">The doodad to generate.</param>
        /// <param name="map">The map that this doodad will be placed on.</param>
        /// <returns>The doodad instance generated.</returns>
        IDoodadInstance GenerateDoodad(DoodadReference doodad, Map map);

        /// <summary>
        /// Generates the entity actor from a RPG entity and map.
        /// </summary>
        /// <param name="entity">The RPG entity to generate.</param>
        /// <param name="map">The map that this entity will be placed on.</param>
        /// <returns>The RPG entity actor.</returns>
        IEntityActor GenerateEntityActor(RPGEntity entity, Map map);

        /// <summary>
        /// Generates all map colliders from a RPG map.
        /// </summary>
        /// <param name="map">The RPG maps to generate colliders for.</param>
        /// <returns>The list of colliders generated for this map.</returns>
        List<Collider> GenerateMapColliders(Map map);

        /// <summary>
        /// Generates the vehicle actor from a consumed vehicle.
        /// </summary>
        /// <param name="vehicle">The vehicle to generate.</param>
        /// <param name="map">The map containing the vehicle.</param>
        /// <returns>The generated vehicle actor instance.</returns>
        IVehicleActor GenerateVehicleActor(PersistedVehicle vehicle, Map map);

        /// <summary>
        /// Gets the screen coordinate from a world position.
        /// </summary>
        /// <param name="position">The world position.</param>
        /// <returns>The 2D coordinate.</returns>
        Point2D GetScreenCoordinate(Vector3D position);

        /// <summary>
        /// Retrieves tile neighbors of a coordinate.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="mapLayer">The map layer containing the coordinate.</param>
        /// <returns>The collection of neighboring tiles.</returns>
        Dictionary<CardinalDirection, Tile> GetTileNeighbors(int x, int y, MapLayer mapLayer);

        /// <summary>
        /// Removes an actor from the map render agent.
        /// </summary>
        /// <param name="actor">The actor to remove.</param>
        void RemoveActor(IActor actor);

        /// <summary>
        /// Executes the render operation.
        /// </summary>
        void Render();

        /// <summary>
        /// Executes a specific actor's render operation with a given translation.
        /// </summary>
        /// <param name="actor">The actor to render.</param>
        /// <param name="translation">The translation of the render operation.</param>
        void RenderActor(IActor actor, Vector3D translation);

        /// <summary>
        /// Executes an annotation render operation.
        /// </summary>
        void RenderAnnotations();

        /// <summary>
        /// Executes a specific doodad's render operation with a given translation.
        /// </summary>
        /// <param name="doodad">The doodad to render.</param>
        /// <param name="translation">The translation of the render operation.</param>
        void RenderDoodad(IDoodadInstance doodad, Vector3D translation);

        /// <summary>
        /// Executes a lighting render operation.
        /// </summary>
        void RenderLighting();

        /// <summary>
        /// Executes a map layer render operation.
        /// </summary>
        /// <param name="mapLayer">The map layer to render.</param>
        void RenderMapLayer(MapLayer mapLayer);

        /// <summary>
        /// Executes a model render operation.
        /// </summary>
        /// <param name="model">The model to render.</param>
        /// <param name="colorMask">The mask anti-tint of the model.</param>
        /// <param name="hueShift">The hue shift of the model.</param>
        /// <param name="position">The render position of the model.</param>
        /// <param name="rotation">The rotation of the model.</param>
        /// <param name="characterModel">The character model texture of the model.</param>
        void RenderModel(ModelResource model, Color colorMask, float hueShift, Vector3D position, Vector3D rotation, CharacterModel characterModel = null, Color? flash = null);

        /// <summary>
        /// Executes a sky box render operation.
        /// </summary>
        void RenderSkySpheres();

        /// <summary>
        /// Executes a sprite render operation.
        /// </summary>
        /// <param name="spriteShape">The sprite shape.</param>
        /// <param name="spriteTexture">The texture of the sprite.</param>
        /// <param name="spriteFrame">The frame source rectangle.</param>
        /// <param name="colorMask">THe anti-tint mask of the sprite.</param>
        /// <param name="hueShift">The hue shift of the sprite.</param>
        /// <param name="position">The render position of the sprite.</param>
        /// <param name="spriteScale">The scale of the sprite.</param>
        /// <param name="spriteRotation">The rotation of the sprite, in Euler.</param>
        /// <param name="characterModel">The character model texture of the sprite.</param>
        void RenderSprite(SpriteShape spriteShape, TextureResource spriteTexture, Rectangle2D spriteFrame, Color colorMask, float hueShift, Vector3D position, Vector2D spriteScale, Vector3D spriteRotation, CharacterModel characterModel = null, Color? flash = null);

        /// <summary>
        /// Resolves the animation state of the current map render.
        /// </summary>
        void ResolveAnimations();

        /// <summary>
        /// Resolves the cardinal direction of a character.
        /// </summary>
        /// <param name="actor">The actor to resolve.</param>
        /// <returns>The character's cardinal direction.</returns>
        CardinalDirection ResolveDirection(IActor actor);

        /// <summary>
        /// Resolves the directional frame of a cardinal direction.
        /// </summary>
        /// <param name="direction">The direction to resolve the frame for.</param>
        /// <returns>The directional frame of a character.</returns>
        int ResolveDirectionFrame(CardinalDirection direction);

        /// <summary>
        /// Resolves the light of the current map render.
        /// </summary>
        void ResolveLights();

        /// <summary>
        /// Sets up the render agent for a specified RPG map.
        /// </summary>
        /// <param name="map">The map to setup the agent.</param>
        /// <param name="actors">The actors inside of this map.</param>
        /// <param name="doodads">The doodad models to render.</param>
        void Setup(Map map, List<IActor> actors, List<IDoodadInstance> doodads);

        /// <summary>
        /// Sets up the camera of the map render agent.
        /// </summary>
        /// <param name="reset">Whether or not to reset the camera position.</param>
        void SetupCamera(bool reset = false);

        /// <summary>
        /// Updates the map render agent.
        /// </summary>
        /// <param name="interval">The interval of the update.</param>
        /// <param name="total">The total time elapsed.</param>
        void Update(TimeSpan interval, TimeSpan total);
    }
}

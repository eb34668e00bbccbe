using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Agents.Maps
{
    /// <summary>
    /// Represents a tilemap builder agent.
    /// </summary>
    public interface ITileMeshBuilder : ICoreInterface
    {
        /// <summary>
        /// Represents whether or not to overlap texture borders by half a pixel.
        /// </summary>
        bool UseHalfPixelCorrection { get; set; }

        /// <summary>
        /// Calculates the surface normals of a mesh from a collection of 3D vectors.
        /// </summary>
        /// <param name="coordinates">The collection of 3D vectors.</param>
        /// <returns>The average surface normal of all vectors.</returns>
        Vector3D CalculateSurfaceNormal(params Vector3D[] coordinates);

        /// <summary>
        /// Generates a collider for a tile with its respective neighbors.
        /// </summary>
        /// <param name="tile">The tile to generate a collider for.</param>
        /// <param name="worldX">The world X position of the tile.</param>
        /// <param name="worldZ">The world Z position of the tile.</param>
        /// <param name="layerHeight">The height of this layer.</param>
        /// <param name="layerUnitHeight">The vertical height of the layer.</param>
        /// <param name="neighbors">The neighbors of the tile.</param>
        /// <returns>A collection of all colliders of a tile.</returns>
        List<Collider> GenerateCollider(Tile tile, int worldX, int worldZ, float layerHeight, float layerUnitHeight, Dictionary<CardinalDirection, Tile> neighbors);

        /// <summary>
        /// Generates a tilemap collection of mesh lists from a tile and its neighbors.
        /// </summary>
        /// <param name="tile">The tile to generate the mesh for.</param>
        /// <param name="worldX">The world X position of the tile.</param>
        /// <param name="worldZ">The world Z position of the tile.</param>
        /// <param name="layerHeight">The height of this layer.</param>
        /// <param name="layerUnitHeight">The vertical height of the layer.</param>
        /// <param name="neighbors">The neighbors of the tile.</param>
        /// <returns>The collection of meshes representing the generated tile.</returns>
        Dictionary<TextureResource, List<MeshVector>> GenerateMesh(Tile tile, int worldX, int worldZ, float layerHeight, float layerUnitHeight, Dictionary<CardinalDirection, Tile> neighbors);

        /// <summary>
        /// Generates a collection of 3D vectors describing a 4-cornered rectangle.
        /// </summary>
        /// <param name="coordinateA">The initial coordinate of the rectangle.</param>
        /// <param name="coordinateB">The second coordinate of the rectangle.</param>
        /// <param name="coordinateC">The third coordinate of the rectangle.</param>
        /// <param name="coordinateD">The fourth coordinate of the rectangle.</param>
        /// <param name="textureCoordinateA">The first texture coordinate of the rectangle.</param>
        /// <param name="textureCoordinateB">The second texture coordinate of the rectangle.</param>
        /// <param name="textureCoordinateC">The third texture coordinate of the rectangle.</param>
        /// <param name="textureCoordinateD">The fourth texture coordinate of the rectangle.</param>
        /// <param name="coordinatesReversed">Whether or not the order of the coordinates is reversed.</param>
        /// <param name="uniqueID">The unique ID of the tile.</param>
        /// <returns>The mesh vectors representing a 4-vector rectangle.</returns>
        List<MeshVector> GenerateRectangle(Vector3D coordinateA, Vector3D coordinateB, Vector3D coordinateC, Vector3D coordinateD, Vector2D textureCoordinateA, Vector2D textureCoordinateB, Vector2D textureCoordinateC, Vector2D textureCoordinateD, bool coordinatesReversed = false, int uniqueID = -1);

        /// <summary>
        /// Generates a collection of 3D vectors describing a 4-cornered rectangle.
        /// </summary>
        /// <param name="textureSource">The numeric source of the tile map source.</param>
        /// <param name="textureCoordinate">The anchor point of the texture.</param>
        /// <param name="topLeft">The top-left coordinate of the component.</param>
        /// <param name="topRight">The top-right coordinate of the component.</param>
        /// <param name="bottomLeft">The bottom-left coordinate of the component.</param>
        /// <param name="bottomRight">The bottom-right coordinate of the component.</param>
        /// <param name="reverseOrder">Whether or not to swap the polygon in the other direction.</param>
        /// <param name="reverseTextureOrder">Whether or not to swap the order of the texture coordinates.</param>
        /// <returns>The mesh vectors representing a 4-vector rectangle.</returns>
        List<MeshVector> GenerateTileComponent(int textureSource, Vector2D textureCoordinate, Vector3D topLeft, Vector3D topRight, Vector3D bottomLeft, Vector3D bottomRight, bool reverseOrder = false, bool reverseTextureOrder = false);

        /// <summary>
        /// Generates a collection of 3D vectors describing a 4-cornered rectangle.
        /// </summary>
        /// <param name="textureSource">The numeric source of the tile map source.</param>
        /// <param name="topLeft">The top-left coordinate of the component.</param>
        /// <param name="topRight">The top-right coordinate of the component.</param>
        /// <param name="bottomLeft">The bottom-left coordinate of the component.</param>
        /// <param name="bottomRight">The bottom-right coordinate of the component.</param>
        /// <param name="topLeftTexture">The top-left coordinate of the texture.</param>
        /// <param name="topRightTexture">The top-right coordinate of the texture.</param>
        /// <param name="bottomLeftTexture">The bottom-left coordinate of the texture.</param>
        /// <param name="bottomRightTexture">The bottom-right coordinate of the texture.</param>
        /// <param name="reverseOrder">Whether or not to swap the polygon in the other direction.</param>
        /// <param name="reverseTextureOrder">Whether or not to swap the order of the texture coordinates.</param>
        /// <returns>The mesh vectors representing a 4-vector rectangle.</returns>
        List<MeshVector> GenerateTileComponent(int textureSource, Vector3D topLeft, Vector3D topRight, Vector3D bottomLeft, Vector3D bottomRight, Vector2D topLeftTexture, Vector2D topRightTexture, Vector2D bottomLeftTexture, Vector2D bottomRightTexture, bool reverseOrder = false, bool reverseTextureOrder = false);

        /// <summary>
        /// Generates a collection of 3D vectors describing a 3-cornered triangle.
        /// </summary>
        /// <param name="coordinateA">The initial coordinate of the triangle.</param>
        /// <param name="coordinateB">The second coordinate of the triangle.</param>
        /// <param name="coordinateC">The third coordinate of the triangle.</param>
        /// <param name="textureCoordinateA">The first texture coordinate of the triangle.</param>
        /// <param name="textureCoordinateB">The second texture coordinate of the triangle.</param>
        /// <param name="textureCoordinateC">The third texture coordinate of the triangle.</param>
        /// <param name="uniqueID">The unique ID of the tile.</param>
        /// <returns>The mesh vectors representing a 3-vector triangle.</returns>
        List<MeshVector> GenerateTriangle(Vector3D coordinateA, Vector3D coordinateB, Vector3D coordinateC, Vector2D textureCoordinateA, Vector2D textureCoordinateB, Vector2D textureCoordinateC, int uniqueID = -1);

        /// <summary>
        /// Retrieves tile neighbors of a coordinate.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="mapLayer">The map layer containing the coordinate.</param>
        /// <returns>The collection of neighboring tiles.</returns>
        Dictionary<CardinalDirection, Tile> GetTileNeighbors(int x, int y, MapLayer mapLayer);

        /// <summary>
        /// Gets the texture coordinates of a tile from a given texture point.
        /// </summary>
        /// <param name="tileSource">The numeric source source.</param>
        /// <param name="tilePoint">The point containing the source location of the tile.</param>
        /// <returns>The coordinates of the 32-bit texture source of the tile.</returns>
        Vector2D GetTileTextureCoordinate(int tileSource, Point2D tilePoint);

        /// <summary>
        /// Pre-processes a map layer to ensure smoothly merging chunked meshes.
        /// </summary>
        /// <param name="mapLayer">The map layer to pre-process.</param>
        void PreProcessMapLayer(MapLayer mapLayer);

        /// <summary>
        /// Sets up this builder with a specified set of values.
        /// </summary>
        /// <param name="tileset">The tilemap set containing all of the meshable tiles.</param>
        /// <param name="tilesetImages">The tilemap images from the tilemap group.</param>
        void Setup(Tileset tileset, List<TextureResource> tilesetImages);

        /// <summary>
        /// Sets up this builder with a tileset, loading its images itself.
        /// </summary>
        /// <param name="tileset">The tilemap set containing all of the meshable tiles.</param>
        void Setup(Tileset tileset);
    }
}

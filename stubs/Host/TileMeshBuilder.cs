// Stand-in for the host program's renderer part that turns tiles into meshes. Headless: it builds
// no meshes or colliders. It keeps the tileset it was set up with and that tileset's slot images
// (one texture per image path, shared by the slots that use it).
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A headless tile mesh builder that keeps its tileset and the tileset's images.
	/// </summary>
	public class TileMeshBuilder : ITileMeshBuilder
	{
		#region Properties

		/// <summary>
		/// Gets whether this object is sealed: never.
		/// </summary>
		public bool IsSealed => false;

		/// <summary>
		/// Gets the tileset set up.
		/// </summary>
		public Tileset Tileset { get; private set; }

		/// <summary>
		/// Gets the image of each slot of the tileset; <c>null</c> for a slot without one.
		/// </summary>
		public List<TextureResource> TilesetImages { get; private set; } = new List<TextureResource>();

		/// <summary>
		/// Gets or sets whether texture borders overlap by half a pixel.
		/// </summary>
		public bool UseHalfPixelCorrection { get; set; }

		#endregion

		#region Methods

		/// <inheritdoc/>
		public Vector3D CalculateSurfaceNormal(params Vector3D[] coordinates) => Vector3D.Zero;

		/// <inheritdoc/>
		public List<Collider> GenerateCollider(Tile tile, int worldX, int worldZ, float layerHeight, float layerUnitHeight, Dictionary<CardinalDirection, Tile> neighbors) => new List<Collider>();

		/// <inheritdoc/>
		public Dictionary<TextureResource, List<MeshVector>> GenerateMesh(Tile tile, int worldX, int worldZ, float layerHeight, float layerUnitHeight, Dictionary<CardinalDirection, Tile> neighbors) => new Dictionary<TextureResource, List<MeshVector>>();

		/// <inheritdoc/>
		public List<MeshVector> GenerateRectangle(Vector3D coordinateA, Vector3D coordinateB, Vector3D coordinateC, Vector3D coordinateD, Vector2D textureCoordinateA, Vector2D textureCoordinateB, Vector2D textureCoordinateC, Vector2D textureCoordinateD, bool coordinatesReversed = false, int uniqueID = -1) => new List<MeshVector>();

		/// <inheritdoc/>
		public List<MeshVector> GenerateTileComponent(int textureSource, Vector2D textureCoordinate, Vector3D topLeft, Vector3D topRight, Vector3D bottomLeft, Vector3D bottomRight, bool reverseOrder = false, bool reverseTextureOrder = false) => new List<MeshVector>();

		/// <inheritdoc/>
		public List<MeshVector> GenerateTileComponent(int textureSource, Vector3D topLeft, Vector3D topRight, Vector3D bottomLeft, Vector3D bottomRight, Vector2D topLeftTexture, Vector2D topRightTexture, Vector2D bottomLeftTexture, Vector2D bottomRightTexture, bool reverseOrder = false, bool reverseTextureOrder = false) => new List<MeshVector>();

		/// <inheritdoc/>
		public List<MeshVector> GenerateTriangle(Vector3D coordinateA, Vector3D coordinateB, Vector3D coordinateC, Vector2D textureCoordinateA, Vector2D textureCoordinateB, Vector2D textureCoordinateC, int uniqueID = -1) => new List<MeshVector>();

		/// <inheritdoc/>
		public Dictionary<CardinalDirection, Tile> GetTileNeighbors(int x, int y, MapLayer mapLayer) => new Dictionary<CardinalDirection, Tile>();

		/// <inheritdoc/>
		public Vector2D GetTileTextureCoordinate(int tileSource, Point2D tilePoint) => default;

		/// <inheritdoc/>
		public void PreProcessMapLayer(MapLayer mapLayer)
		{
		}

		/// <summary>
		/// Keeps a tileset and its slot images.
		/// </summary>
		public void Setup(Tileset tileset, List<TextureResource> tilesetImages)
		{
			Tileset = tileset;
			TilesetImages = tilesetImages ?? new List<TextureResource>();
		}

		/// <summary>
		/// Keeps a tileset and a texture for each slot's image.
		/// </summary>
		public void Setup(Tileset tileset)
		{
			Dictionary<string, TextureResource> textures = new Dictionary<string, TextureResource>();
			Setup(tileset, (tileset?.AllSlots ?? new List<TilesetDetails>())
				.Select(slot => string.IsNullOrEmpty(slot.ImageSource) ? null : textures.TryGetValue(slot.ImageSource, out TextureResource texture) ? texture : textures[slot.ImageSource] = new TextureResource(slot.ImageSource))
				.ToList());
		}

		#endregion
	}
}

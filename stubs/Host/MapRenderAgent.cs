// Stand-in for the host program's map renderer. Headless: it draws nothing. It keeps the map, its
// actors and doodads, the lighting the map starts with or commands set, the tileset textures of
// each slot, and the camera's target: the actor the party's camera follows (else the party's map
// position) plus the camera offset. It creates entity, vehicle and doodad instances for the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A headless map render agent that keeps what it is set up and told to show.
	/// </summary>
	public class MapRenderAgent : IMapRenderAgent
	{
		#region Fields

		private List<IActor> actors = new List<IActor>();

		private List<IDoodadInstance> doodads = new List<IDoodadInstance>();

		private readonly Dictionary<int, TextureResource> tilesetTextures = new Dictionary<int, TextureResource>();

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the actors shown.
		/// </summary>
		public IReadOnlyList<IActor> Actors
		{
			get => actors;
			set => actors = value?.ToList() ?? new List<IActor>();
		}

		/// <summary>
		/// Gets or sets the ambient light colour.
		/// </summary>
		public Color AmbientLightColor { get; set; } = Color.White;

		/// <summary>
		/// Gets the point the camera looks at, as of the last camera setup or update.
		/// </summary>
		public Vector3D CameraPosition { get; private set; }

		/// <summary>
		/// Gets the camera position kept inside the map along the axes that do not wrap.
		/// </summary>
		public Vector3D ClampedCameraPosition => Map == null ? CameraPosition : new Vector3D(
			Map.WrapHorizontal ? CameraPosition.X : Math.Clamp(CameraPosition.X, 0f, Math.Max(0, Map.Width - 1)),
			CameraPosition.Y,
			Map.WrapVertical ? CameraPosition.Z : Math.Clamp(CameraPosition.Z, 0f, Math.Max(0, Map.Height - 1)));

		/// <summary>
		/// Gets or sets the directional light colour.
		/// </summary>
		public Color DirectionalLightColor { get; set; } = Color.White;

		/// <summary>
		/// Gets or sets the directional light direction.
		/// </summary>
		public Vector3D DirectionalLightDirection { get; set; } = new Vector3D(0f, -1f, 0f);

		/// <summary>
		/// Gets the doodads shown.
		/// </summary>
		public IReadOnlyList<IDoodadInstance> Doodads => doodads;

		/// <summary>
		/// Gets whether this object is sealed: never.
		/// </summary>
		public bool IsSealed => false;

		/// <summary>
		/// Gets or sets whether lighting is enabled.
		/// </summary>
		public bool IsLightingEnabled { get; set; }

		/// <summary>
		/// Gets whether lighting would be drawn: enabled here and dynamic lighting on in the core parameters.
		/// </summary>
		public bool IsRenderingLight => IsLightingEnabled && RPGAgent.CoreParameters?.UseDynamicLighting == true;

		/// <summary>
		/// Gets the map shown.
		/// </summary>
		public Map Map { get; private set; }

		/// <summary>
		/// Gets the texture of each tileset slot that has an image.
		/// </summary>
		public IReadOnlyDictionary<int, TextureResource> TilesetTextures => tilesetTextures;

		#endregion

		#region Methods

		/// <summary>
		/// Adds an actor to those shown.
		/// </summary>
		public void AddActor(IActor actor)
		{
			if (!actors.Contains(actor))
			{
				actors.Add(actor);
			}
		}

		/// <summary>
		/// Gives a tileset slot the image at <paramref name="source"/>; an empty source leaves the slot without one.
		/// </summary>
		public void ChangeTilesetTexture(int tilesetSlot, string source)
		{
			tilesetTextures.Remove(tilesetSlot, out TextureResource previous);
			previous?.Dispose();
			if (!string.IsNullOrEmpty(source))
			{
				tilesetTextures[tilesetSlot] = new TextureResource(source);
			}
		}

		/// <summary>
		/// Gives every slot the image of the same slot of the tileset at <paramref name="tilesetIndex"/> in the database.
		/// </summary>
		public void ChangeTilesetTextures(int tilesetIndex)
		{
			foreach (int slot in tilesetTextures.Keys.ToList())
			{
				ChangeTilesetTexture(slot, null);
			}

			List<TilesetDetails> slots = RPGAgent.Database?.Tilesets.GetValueAtIndexOrDefault(tilesetIndex)?.AllSlots ?? new List<TilesetDetails>();
			for (int slot = 0; slot < slots.Count; slot++)
			{
				ChangeTilesetTexture(slot, slots[slot].ImageSource);
			}
		}

		/// <summary>
		/// Forgets the map, its actors and doodads, and releases the tileset textures.
		/// </summary>
		public void Dispose()
		{
			foreach (TextureResource texture in tilesetTextures.Values)
			{
				texture.Dispose();
			}

			tilesetTextures.Clear();
			actors.Clear();
			doodads.Clear();
			Map = null;
		}

		/// <inheritdoc/>
		public void FinalizeRendering()
		{
		}

		/// <summary>
		/// Creates the doodad of a reference through the composer and places it on the map.
		/// </summary>
		/// <returns>The doodad, or <c>null</c> when the reference names no doodad of the database.</returns>
		public IDoodadInstance GenerateDoodad(DoodadReference doodad, Map map)
		{
			IDoodadInstance instance = GameAgent.Composer.CreateNew<IDoodadInstance>();
			instance.Setup(doodad, map);
			if (!instance.IsValid)
			{
				instance.Dispose();
				return null;
			}

			return instance;
		}

		/// <summary>
		/// Creates an entity actor through the composer and sets it up for the entity and map.
		/// </summary>
		public IEntityActor GenerateEntityActor(RPGEntity entity, Map map)
		{
			IEntityActor actor = GameAgent.Composer.CreateNew<IEntityActor>();
			actor.Setup(entity, map);
			return actor;
		}

		/// <summary>
		/// Gives no geometry: the scene builds the map's colliders.
		/// </summary>
		public List<Collider> GenerateMapColliders(Map map) => new List<Collider>();

		/// <summary>
		/// Creates a vehicle actor through the composer and sets it up for the vehicle and map.
		/// </summary>
		public IVehicleActor GenerateVehicleActor(PersistedVehicle vehicle, Map map)
		{
			IVehicleActor actor = GameAgent.Composer.CreateNew<IVehicleActor>();
			actor.Setup(vehicle, map);
			return actor;
		}

		/// <inheritdoc/>
		public Point2D GetScreenCoordinate(Vector3D position) => default;

		/// <inheritdoc/>
		public Dictionary<CardinalDirection, Tile> GetTileNeighbors(int x, int y, MapLayer mapLayer) => new Dictionary<CardinalDirection, Tile>();

		/// <summary>
		/// Removes an actor from those shown.
		/// </summary>
		public void RemoveActor(IActor actor)
		{
			actors.Remove(actor);
		}

		/// <inheritdoc/>
		public void Render()
		{
		}

		/// <inheritdoc/>
		public void RenderActor(IActor actor, Vector3D translation)
		{
		}

		/// <inheritdoc/>
		public void RenderAnnotations()
		{
		}

		/// <inheritdoc/>
		public void RenderDoodad(IDoodadInstance doodad, Vector3D translation)
		{
		}

		/// <inheritdoc/>
		public void RenderLighting()
		{
		}

		/// <inheritdoc/>
		public void RenderMapLayer(MapLayer mapLayer)
		{
		}

		/// <inheritdoc/>
		public void RenderModel(ModelResource model, Color colorMask, float hueShift, Vector3D position, Vector3D rotation, CharacterModel characterModel = null, Color? flash = null)
		{
		}

		/// <inheritdoc/>
		public void RenderSkySpheres()
		{
		}

		/// <inheritdoc/>
		public void RenderSprite(SpriteShape spriteShape, TextureResource spriteTexture, Rectangle2D spriteFrame, Color colorMask, float hueShift, Vector3D position, Vector2D spriteScale, Vector3D spriteRotation, CharacterModel characterModel = null, Color? flash = null)
		{
		}

		/// <inheritdoc/>
		public void ResolveAnimations()
		{
		}

		/// <summary>
		/// Gets the direction an actor faces.
		/// </summary>
		public CardinalDirection ResolveDirection(IActor actor) => actor.Direction;

		/// <inheritdoc/>
		public int ResolveDirectionFrame(CardinalDirection direction) => 0;

		/// <inheritdoc/>
		public void ResolveLights()
		{
		}

		/// <summary>
		/// Shows a map with its actors and doodads (copies of the lists), its lighting and its
		/// tileset's textures.
		/// </summary>
		public void Setup(Map map, List<IActor> actors, List<IDoodadInstance> doodads)
		{
			Map = map;
			this.actors = actors?.ToList() ?? new List<IActor>();
			this.doodads = doodads?.ToList() ?? new List<IDoodadInstance>();
			AmbientLightColor = map.AmbientLightColor;
			DirectionalLightColor = map.DirectionalLightColor;
			DirectionalLightDirection = map.DirectionalLightDirection;
			IsLightingEnabled = map.IsLightingEnabled;
			ChangeTilesetTextures(map.TilesetIndex);
		}

		/// <summary>
		/// Points the camera at the actor the party's camera follows, or at the party's map
		/// position when it follows none, moved by the camera's offset. Headless, a reset and an
		/// eased move are the same.
		/// </summary>
		public void SetupCamera(bool reset = false)
		{
			CameraPosition = (RPGAgent.Party?.Following?.Position ?? RPGAgent.Party?.MapPosition ?? Vector3D.Zero).Translate(RPGAgent.Party?.Camera.Offset ?? Vector3D.Zero);
		}

		/// <summary>
		/// Keeps the camera on its target.
		/// </summary>
		public void Update(TimeSpan interval, TimeSpan total)
		{
			SetupCamera();
		}

		#endregion
	}
}

// Stand-in for the host program's resource loader. Headless: it reads the game folder's Content
// folder (the database from Database.json and data from <id>.json, through the project's
// JsonExtensions) and hands out opaque handles (ResourceAgent.Handle) for textures, sounds, fonts,
// models and videos, which hold a resource's name and, for a texture, its size and any pixels
// given to it. Nothing is decoded: a texture file's size is read from its header when it is a PNG;
// any other texture is taken as 32×32, and the pixels of a texture loaded from a file read as
// transparent black.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Constants;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Database;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A resource agent that reads the game folder's content and hands out resource handles.
	/// </summary>
	public class ResourceAgent : IResourceAgent
	{
		#region Fields

		/// <summary>
		/// The size, in pixels, of a texture whose file is missing or is not a PNG.
		/// </summary>
		private const int DefaultTextureDimension = 32;

		private readonly Dictionary<(string Kind, string ID), Handle> handles = new Dictionary<(string Kind, string ID), Handle>();

		private readonly string path;

		private readonly HashSet<string> persistentResources = new HashSet<string>();

		private readonly Dictionary<string, int> resourceUsages = new Dictionary<string, int>();

		private Font embeddedFont;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a resource agent for a game folder.
		/// </summary>
		/// <param name="path">The game folder; <c>null</c> uses <see cref="GameAgent.Path"/>.</param>
		public ResourceAgent(string path = null)
		{
			this.path = path;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the host's built-in font: a font of no family of the database, which falls back to
		/// the embedded family.
		/// </summary>
		public Font EmbeddedFont => embeddedFont ??= new Font { Family = -1 };

		/// <inheritdoc/>
		public FontResource EmbeddedFontResource => null;

		/// <summary>
		/// Gets the game folder's Content folder.
		/// </summary>
		private string ContentPath => Path.Combine(path ?? GameAgent.Path ?? string.Empty, ContentDirectories.BasePath);

		#endregion

		#region Methods

		/// <inheritdoc/>
		public GeneratedTextureResource CaptureScreenshot(RenderTarget target) => null;

		/// <summary>
		/// Forgets the handles of the resources no longer in use, except those declared to persist.
		/// </summary>
		public void CleanupResources()
		{
			foreach (var key in handles.Keys.Where(key => !resourceUsages.ContainsKey(key.ID) && !persistentResources.Contains(key.ID)).ToList())
			{
				handles.Remove(key);
			}
		}

		/// <inheritdoc/>
		public void Clear() { }

		/// <summary>
		/// Forgets every handle and usage.
		/// </summary>
		public void Dispose()
		{
			handles.Clear();
			resourceUsages.Clear();
			persistentResources.Clear();
		}

		/// <inheritdoc/>
		public AnimatedMeshResource GenerateAnimatedMesh(List<MeshVector> meshVectors, TextureResource meshTexture) => null;

		/// <inheritdoc/>
		public MeshResource GenerateMesh(List<MeshVector> meshVectors, TextureResource meshTexture) => null;

		/// <summary>
		/// Generates the texture of a layered sprite: as large as its largest layer.
		/// </summary>
		/// <param name="characterModel">The character model whose layers make the sprite.</param>
		/// <returns>The texture.</returns>
		public GeneratedTextureResource GenerateSpriteLayerTexture(CharacterModel characterModel)
		{
			List<Handle> layers = characterModel.SpriteLayers.Values.Select(layer => (Handle)GetTexture(layer)).ToList();
			return new GeneratedTextureResource(new Handle(characterModel.Name, layers.Select(layer => layer.Width).DefaultIfEmpty().Max(), layers.Select(layer => layer.Height).DefaultIfEmpty().Max()));
		}

		/// <summary>
		/// Generates a texture from pixels.
		/// </summary>
		/// <returns>The texture.</returns>
		public GeneratedTextureResource GenerateTexture(int width, int height, Color[] data)
		{
			return new GeneratedTextureResource(new Handle(null, width, height) { Pixels = (Color[])data.Clone() });
		}

		/// <summary>
		/// Generates a texture from pixels.
		/// </summary>
		/// <returns>The texture.</returns>
		public GeneratedTextureResource GenerateTexture(int width, int height, OptimizedColor[] data)
		{
			return new GeneratedTextureResource(new Handle(null, width, height) { Pixels = ToColors(data) });
		}

		/// <summary>
		/// Gets the handle of a sound or music file.
		/// </summary>
		/// <param name="id">The file's name.</param>
		/// <returns>The handle.</returns>
		public object GetAudio(string id) => GetHandle("audio", id, () => new Handle(id, 0, 0));

		/// <inheritdoc/>
		public (long beginningLoopPoint, long loopPointLength) GetAudioLoopInformationAsSamples(MusicResource musicResource) => default;

		/// <inheritdoc/>
		public (TimeSpan beginningLoopPoint, TimeSpan loopPointLength) GetAudioLoopInformationAsTimeSpan(MusicResource musicResource) => default;

		/// <summary>
		/// Reads <c>Content/<paramref name="id"/>.json</c>.
		/// </summary>
		/// <typeparam name="T">The data's type.</typeparam>
		/// <param name="id">The file's name, without its extension.</param>
		/// <returns>The data.</returns>
		public T GetData<T>(string id) where T : class
		{
			return File.ReadAllText(Path.Combine(ContentPath, id + ".json")).Deserialize<T>();
		}

		/// <summary>
		/// Reads the game database, <c>Content/Database.json</c>.
		/// </summary>
		/// <typeparam name="T">The database's type.</typeparam>
		/// <returns>The database.</returns>
		public T GetDatabase<T>() where T : class
		{
			return File.ReadAllText(Path.Combine(ContentPath, GameDatabase.DatabaseFilename)).Deserialize<T>();
		}

		/// <summary>
		/// Gets the handle of a font at a size.
		/// </summary>
		/// <param name="fontFamily">The font's file name.</param>
		/// <param name="fontSize">The size.</param>
		/// <returns>The handle, whose height is the size.</returns>
		public object GetFont(string fontFamily, int fontSize) => GetHandle("font", fontFamily, () => new Handle(fontFamily, 0, fontSize), fontSize.ToString());

		/// <summary>
		/// Gets the handle of a model file.
		/// </summary>
		/// <param name="id">The file's name.</param>
		/// <returns>The handle.</returns>
		public object GetModelInstance(string id) => GetHandle("model", id, () => new Handle(id, 0, 0));

		/// <inheritdoc/>
		public byte[] GetShaderByteCode(string id) => null;

		/// <summary>
		/// Gets the handle of a texture file, sized from its header when it is a PNG.
		/// </summary>
		/// <param name="id">The file's name.</param>
		/// <returns>The handle.</returns>
		public object GetTexture(string id)
		{
			return GetHandle("texture", id, () =>
			{
				string file = Path.Combine(ContentPath, id);
				byte[] header = new byte[24];
				if (File.Exists(file))
				{
					using FileStream stream = File.OpenRead(file);
					stream.ReadAtLeast(header, header.Length, throwOnEndOfStream: false);
				}

				return CreateTexture(id, header);
			});
		}

		/// <summary>
		/// Gets the handle of a texture held in memory, sized from its header when it is a PNG.
		/// </summary>
		/// <param name="buffer">The texture file's bytes.</param>
		/// <returns>The handle.</returns>
		public object GetTexture(byte[] buffer) => CreateTexture(null, buffer);

		/// <summary>
		/// Gets the handle of a video file.
		/// </summary>
		/// <param name="id">The file's name.</param>
		/// <returns>The handle.</returns>
		public object GetVideo(string id) => GetHandle("video", id, () => new Handle(id, 0, 0));

		/// <inheritdoc/>
		public TextureResource HueShiftTexture(TextureResource texture, float hueShift) => null;

		/// <summary>
		/// Prepares the JSON type registry, so that content can be read, and rebuilds the JSON
		/// options, so that contracts resolved before the registry was complete are not reused.
		/// </summary>
		public void Initialize()
		{
			JsonExtensions.PrepareTypes();
			JsonExtensions.ResetSerializationBehavior();
		}

		/// <inheritdoc/>
		public object InjectFont(string fontFamily, int fontSize, Stream stream) => null;

		/// <summary>
		/// Reads a texture's pixels: those it was generated or written with, otherwise transparent
		/// black.
		/// </summary>
		/// <param name="texture">The texture.</param>
		/// <returns>The pixels, row by row.</returns>
		public Color[] ReadPixelsFromTexture(TextureResource texture)
		{
			Handle handle = (Handle)texture.Value;
			return (Color[])handle.Pixels?.Clone() ?? new Color[handle.Width * handle.Height];
		}

		/// <summary>
		/// Counts a use of a resource; a resource declared to persist is kept by
		/// <see cref="CleanupResources"/> even when unused.
		/// </summary>
		public void RegisterResourceUsage(string id, ResourceLifetime lifetime)
		{
			resourceUsages[id] = resourceUsages.GetValueOrDefault(id) + 1;
			if (lifetime == ResourceLifetime.Persist)
			{
				persistentResources.Add(id);
			}
		}

		/// <inheritdoc/>
		public object TryLoadModel(string id) => null;

		/// <summary>
		/// Counts a use of a resource as ended.
		/// </summary>
		public void UnregisterResourceUsage(string id)
		{
			if (resourceUsages.TryGetValue(id, out int usages))
			{
				if (usages > 1)
				{
					resourceUsages[id] = usages - 1;
				}
				else
				{
					resourceUsages.Remove(id);
				}
			}
		}

		/// <summary>
		/// Replaces a generated texture's pixels.
		/// </summary>
		public void WritePixelsToTexture(GeneratedTextureResource texture, OptimizedColor[] pixels)
		{
			((Handle)texture.Value).Pixels = ToColors(pixels);
		}

		/// <summary>
		/// Creates a texture handle, sized from <paramref name="header"/> when it starts a PNG file.
		/// </summary>
		private static Handle CreateTexture(string name, byte[] header)
		{
			bool isPng = header?.Length >= 24 && header.AsSpan(0, 8).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			return isPng
				? new Handle(name, BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)))
				: new Handle(name, DefaultTextureDimension, DefaultTextureDimension);
		}

		/// <summary>
		/// Converts byte colours to colours.
		/// </summary>
		private static Color[] ToColors(OptimizedColor[] pixels)
		{
			return pixels.Select(pixel => new Color((int)pixel.R, pixel.G, pixel.B, pixel.A)).ToArray();
		}

		/// <summary>
		/// Gets the handle of a resource, creating it on first use.
		/// </summary>
		private Handle GetHandle(string kind, string id, Func<Handle> create, string variant = null)
		{
			var key = (variant == null ? kind : kind + ":" + variant, id);
			if (!handles.TryGetValue(key, out Handle handle))
			{
				handles[key] = handle = create();
			}

			return handle;
		}

		#endregion

		#region Nested types

		/// <summary>
		/// The opaque handle of a resource: its name and, for a texture, its size and pixels; for a
		/// font, its size is the height.
		/// </summary>
		public class Handle
		{
			/// <summary>
			/// Creates a handle.
			/// </summary>
			/// <param name="name">The resource's name; <c>null</c> for a texture made in memory.</param>
			/// <param name="width">The width, in pixels.</param>
			/// <param name="height">The height, in pixels.</param>
			public Handle(string name, int width, int height)
			{
				Name = name;
				Width = width;
				Height = height;
			}

			/// <summary>
			/// Gets the height, in pixels.
			/// </summary>
			public int Height { get; }

			/// <summary>
			/// Gets the resource's name.
			/// </summary>
			public string Name { get; }

			/// <summary>
			/// Gets or sets a texture's pixels, row by row; <c>null</c> for a texture loaded from a
			/// file.
			/// </summary>
			public Color[] Pixels { get; set; }

			/// <summary>
			/// Gets the width, in pixels.
			/// </summary>
			public int Width { get; }
		}

		#endregion
	}
}

// Stand-in for the host program's renderer (graphics device). Headless: it keeps the sizes the
// game sets, measures text as characters × font size and textures by their stored size, and
// writes the text drawn in each frame to standard output whenever it differs from the previous
// frame's text. It also keeps, for the last frame and in drawing order, the textures drawn
// with an angle (the overload pictures use), the fills and the text. Textures, render targets,
// cameras, models and lighting draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A headless graphics agent that shows a frame as the text drawn in it.
	/// </summary>
	/// <remarks>
	/// A frame ends when a render pass on <see cref="RenderTarget.Screen"/> ends, or when a render
	/// target is handed to the host through <see cref="SendRenderTargetStreamToCallback"/>. Its
	/// text is every <see cref="DrawString"/> since the previous frame, laid out as rows: strings
	/// drawn at the same height form one row, left to right, with a space where they do not touch.
	/// </remarks>
	public class GraphicsAgent : IGraphicsAgent
	{
		#region Fields

		private readonly List<(Point2D Position, string Text, int FontSize)> frameStrings = new List<(Point2D, string, int)>();

		private readonly List<(string Source, Rectangle2D Destination, Color Color, float Rotation)> frameDraws = new List<(string, Rectangle2D, Color, float)>();

		private int frame;

		private int height;

		private TextureResource pixel;

		private string shownText = string.Empty;

		private int viewportHeight;

		private int viewportWidth;

		private int width;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the resolution of the display; headless, the display is the window.
		/// </summary>
		public Rectangle2D ActiveScreenResolution => ViewportResolution;

		/// <summary>
		/// Gets or sets the custom frame rate.
		/// </summary>
		public int CustomFrameRate { get; set; }

		/// <summary>
		/// Gets the internal render height, in pixels.
		/// </summary>
		public int Height => height;

		/// <summary>
		/// Gets what the last frame drew with an angle, filled or wrote, in drawing order: the
		/// texture's source (null for a fill, the text for text), where, the colour and the angle.
		/// </summary>
		public IReadOnlyList<(string Source, Rectangle2D Destination, Color Color, float Rotation)> Drawn { get; private set; } = [];

		/// <summary>
		/// Gets the icon dimension given to <see cref="LoadIcons"/>.
		/// </summary>
		public int IconDimension { get; private set; }

		/// <summary>
		/// Gets or sets whether the window is full screen.
		/// </summary>
		public bool IsFullscreen { get; set; }

		/// <summary>
		/// Gets a 1×1 texture.
		/// </summary>
		public TextureResource Pixel => pixel ??= new PixelTextureResource();

		/// <summary>
		/// Gets the current render target.
		/// </summary>
		public RenderTarget RenderTarget { get; private set; } = RenderTarget.Scene;

		/// <summary>
		/// Gets the internal resolution.
		/// </summary>
		public Rectangle2D Resolution => new Rectangle2D(0, 0, width, height);

		/// <summary>
		/// Gets or sets whether presenting waits for the vertical refresh.
		/// </summary>
		public bool SyncWithVerticalRefresh { get; set; }

		/// <summary>
		/// Gets or sets whether the frame rate is unlocked.
		/// </summary>
		public bool UnlockFrameRate { get; set; }

		/// <summary>
		/// Gets or sets whether the internal render is scaled to the viewport resolution.
		/// </summary>
		public bool UseViewportResolution { get; set; }

		/// <summary>
		/// Gets the internal render width, in pixels.
		/// </summary>
		public int Width => width;

		/// <summary>
		/// Gets the viewport resolution, even when <see cref="UseViewportResolution"/> is <c>false</c>.
		/// </summary>
		public Rectangle2D ViewportResolution => new Rectangle2D(0, 0, viewportWidth, viewportHeight);

		/// <summary>
		/// Gets the working viewport height: the viewport's when it is used, otherwise the internal one.
		/// </summary>
		public int ViewportHeight => UseViewportResolution ? viewportHeight : height;

		/// <summary>
		/// Gets the working viewport width: the viewport's when it is used, otherwise the internal one.
		/// </summary>
		public int ViewportWidth => UseViewportResolution ? viewportWidth : width;

		#endregion

		#region Methods

		/// <inheritdoc/>
		public void Load() { }

		/// <inheritdoc/>
		public void Begin(bool isDeferred = false, bool samplerStateIsPointClamp = false) { }

		/// <inheritdoc/>
		public void Clear() { }

		/// <inheritdoc/>
		public void Clear(Color color) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource, Point2D position) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource, Rectangle2D destination) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource, Rectangle2D destination, Color colorMask) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift) { }

		/// <inheritdoc/>
		public void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift, Color flashColor) { }

		/// <summary>
		/// Keeps the texture's source, destination, colour and angle for <see cref="Drawn"/>.
		/// </summary>
		public void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift, float rotation)
		{
			frameDraws.Add((textureResource.Source, destination, colorMask, rotation));
		}

		/// <inheritdoc/>
		public void Draw(RenderTarget target) { }

		/// <inheritdoc/>
		public void Draw(RenderTarget target, Point2D position) { }

		/// <inheritdoc/>
		public void Draw(RenderTarget target, Rectangle2D destination) { }

		/// <inheritdoc/>
		public void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination) { }

		/// <inheritdoc/>
		public void Draw(RenderTarget target, Rectangle2D destination, Color colorMask) { }

		/// <inheritdoc/>
		public void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination, Color colorMask) { }

		/// <inheritdoc/>
		public void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift) { }

		/// <inheritdoc/>
		public void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift, Color flashColor) { }

		/// <inheritdoc/>
		public void DrawBorder(TextureResource textureResource, Rectangle2D destination) { }

		/// <inheritdoc/>
		public void DrawBorder(TextureResource textureResource, Rectangle2D destination, Color colorMask) { }

		/// <inheritdoc/>
		public void DrawBorder(TextureResource textureResource, Rectangle2D destination, Color colorMask, float hueShift) { }

		/// <inheritdoc/>
		public void DrawBorder(TextureResource textureResource, Rectangle2D source, Rectangle2D destination) { }

		/// <inheritdoc/>
		public void DrawBorder(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask) { }

		/// <inheritdoc/>
		public void DrawBorder(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift) { }

		/// <inheritdoc/>
		public void DrawCircle(Point2D position, float radius, int sides, Color color) { }

		/// <inheritdoc/>
		public void DrawIcon(int index, Rectangle2D destination, Color colorMask) { }

		/// <inheritdoc/>
		public void DrawIcon(int index, Rectangle2D destination, Color colorMask, float hueShift) { }

		/// <summary>
		/// Adds the text to the current frame's text and to <see cref="Drawn"/>.
		/// </summary>
		/// <param name="fontResource">The font resource, whose size measures the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font style.</param>
		/// <param name="position">The top-left corner of the text.</param>
		public void DrawString(FontResource fontResource, string text, Font font, Point2D position)
		{
			frameStrings.Add((position, text, fontResource.FontSize));
			frameDraws.Add((text, MeasureString(text, fontResource).Translate(position.X, position.Y), font.Color, 0f));
		}

		/// <summary>
		/// Ends a render pass; ending a pass on <see cref="RenderTarget.Screen"/> ends the frame.
		/// </summary>
		public void End()
		{
			if (RenderTarget == RenderTarget.Screen)
			{
				Present();
			}
		}

		/// <summary>
		/// Keeps the fill for <see cref="Drawn"/>.
		/// </summary>
		public void Fill(Rectangle2D destination, Color color)
		{
			frameDraws.Add((null, destination, color, 0f));
		}

		/// <summary>
		/// Gets the animations of a model; a headless renderer loads none.
		/// </summary>
		/// <param name="modelResource">The model resource to enumerate.</param>
		/// <returns>An empty list.</returns>
		public IReadOnlyList<string> GetAnimations(ModelResource modelResource) => Array.Empty<string>();

		/// <inheritdoc/>
		public Matrix4 GetOrthographicProjectionMatrix(float distance, float unit, bool twoDimensionMode = false) => default;

		/// <inheritdoc/>
		public Matrix4 GetOrthographicViewMatrix(Vector3D cameraTarget, Vector3D rotation, float unit, bool twoDimensionMode = false) => default;

		/// <inheritdoc/>
		public Matrix4 GetPerspectiveProjectionMatrix(float fov) => default;

		/// <inheritdoc/>
		public Matrix4 GetPerspectiveViewMatrix(float distance, Vector3D cameraTarget, Vector3D rotation, bool firstPersonMode) => default;

		/// <inheritdoc/>
		public Point2D GetPixelCoordinate(Vector3D position) => default;

		/// <summary>
		/// Keeps the icon dimension; the icon sheet itself is not loaded.
		/// </summary>
		/// <param name="source">The path to the icon sheet.</param>
		/// <param name="dimension">The icon dimension, in pixels.</param>
		public void LoadIcons(string source, int dimension)
		{
			IconDimension = dimension;
		}

		/// <summary>
		/// Measures text as characters × font size: the longest line's length wide and one font
		/// size high per line.
		/// </summary>
		/// <param name="text">The text to measure.</param>
		/// <param name="fontResource">The font resource, whose <see cref="FontResource.FontSize"/> is used.</param>
		/// <returns>The text's size, at the origin.</returns>
		public Rectangle2D MeasureString(string text, FontResource fontResource)
		{
			string[] lines = text.Split('\n');
			return new Rectangle2D(0, 0, lines.Max(line => line.Length) * fontResource.FontSize, lines.Length * fontResource.FontSize);
		}

		/// <summary>
		/// Measures a texture by the size its handle holds, or else the size it has stored.
		/// </summary>
		/// <param name="textureResource">The texture to measure.</param>
		/// <returns>The texture's size, at the origin.</returns>
		public Rectangle2D MeasureTexture(TextureResource textureResource)
		{
			return textureResource.Value is ResourceAgent.Handle handle
				? new Rectangle2D(0, 0, handle.Width, handle.Height)
				: new Rectangle2D(0, 0, textureResource.Width, textureResource.Height);
		}

		/// <inheritdoc/>
		public void Render(MeshResource meshResource, Color colorMask, Vector3D? translation = default, float hueShift = 0) { }

		/// <inheritdoc/>
		public void RenderBillboard(TextureResource textureResource, Rectangle2D frame, Color colorMask, Vector3D position, Vector2D scale, bool mirror = false, Color? flash = default, float hueShift = 0) { }

		/// <inheritdoc/>
		public void RenderModel(ModelResource modelResource, Color colorMask, Vector3D position, Vector3D rotation, Vector3D scale, Color? flash = default, float hueShift = 0) { }

		/// <inheritdoc/>
		public void RenderQuad(TextureResource textureResource, Rectangle2D frame, Color colorMask, Vector3D position, Vector3D rotation, Vector2D scale, bool mirror = false, Color? flash = default, float hueShift = 0, Vector3D? earlyRotation = null) { }

		/// <inheritdoc/>
		public void RenderSkySphere(TextureResource textureResource, Rectangle2D frame, float panX, float panY, float hueShift = 0) { }

		/// <inheritdoc/>
		public void RenderSkySphereBase() { }

		/// <inheritdoc/>
		public void RenderTargetToScreen(RenderTarget target) { }

		/// <inheritdoc/>
		public void ResolveLighting(ICollection<Light> lights) { }

		/// <summary>
		/// Ends the frame; a headless renderer has no pixels to hand to <paramref name="callback"/>.
		/// </summary>
		/// <param name="target">The target to stream.</param>
		/// <param name="callback">The host's frame callback.</param>
		public void SendRenderTargetStreamToCallback(RenderTarget target, Action<byte[], int, int> callback)
		{
			Present();

			// Nothing is drawn as pixels, so the frame handed on is transparent black.
			callback?.Invoke(new byte[width * height * 4], width, height);
		}

		/// <inheritdoc/>
		public void SetAmbientLight(Color color) { }

		/// <inheritdoc/>
		public void SetAnimation(ModelResource modelResource, string animation) { }

		/// <inheritdoc/>
		public void SetDeferredRenderTargets() { }

		/// <summary>
		/// Sets the internal render size.
		/// </summary>
		/// <param name="width">The width, in pixels.</param>
		/// <param name="height">The height, in pixels.</param>
		public void SetInternalResolution(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Sets the viewport (window) size.
		/// </summary>
		/// <param name="width">The width, in pixels.</param>
		/// <param name="height">The height, in pixels.</param>
		public void SetViewportResolution(int width, int height)
		{
			viewportWidth = width;
			viewportHeight = height;
		}

		/// <inheritdoc/>
		public void SetDirectionalLight(Color color, Vector3D direction) { }

		/// <inheritdoc/>
		public void SetOrthographicCamera(float distance, Vector3D cameraTarget, Vector3D rotation, float unit, bool twoDimensionMode = false) { }

		/// <inheritdoc/>
		public void SetPerspectiveFOVCamera(float distance, Vector3D cameraTarget, Vector3D rotation, float fov, bool firstPersonMode = false) { }

		/// <inheritdoc/>
		public void SetRenderingFog(bool enabled, float start, float end, float fogHeightStart, float fogHeightFalloff, Color color) { }

		/// <summary>
		/// Sets the render target that the following passes draw into.
		/// </summary>
		/// <param name="target">The render target.</param>
		public void SetRenderTarget(RenderTarget target = RenderTarget.Scene)
		{
			RenderTarget = target;
		}

		/// <inheritdoc/>
		public void UpdateAnimation(ModelResource modelResource, TimeSpan interval) { }

		/// <inheritdoc/>
		public void Dispose() { }

		/// <summary>
		/// Ends the frame: writes its text to standard output when it differs from the text shown
		/// last, then starts the next frame's text.
		/// </summary>
		private void Present()
		{
			frame++;

			// Rows top to bottom; in a row, strings left to right, joined by a space where the
			// previous string's measured width does not reach the next one.
			List<string> rows = new List<string>();
			foreach (var row in frameStrings
				.SelectMany(s => s.Text.Split('\n').Select((line, index) => (Position: new Point2D(s.Position.X, s.Position.Y + index * s.FontSize), Text: line, s.FontSize)))
				.GroupBy(s => s.Position.Y)
				.OrderBy(r => r.Key))
			{
				string text = string.Empty;
				int end = int.MinValue;
				foreach (var s in row.OrderBy(s => s.Position.X))
				{
					text += (text.Length > 0 && s.Position.X > end ? " " : string.Empty) + s.Text;
					end = s.Position.X + s.Text.Length * s.FontSize;
				}

				rows.Add(text);
			}

			frameStrings.Clear();
			Drawn = frameDraws.ToList();
			frameDraws.Clear();

			string frameText = string.Join(Environment.NewLine, rows);
			if (frameText != shownText)
			{
				shownText = frameText;
				Console.Out.WriteLine($"--- frame {frame} ---");
				if (rows.Count > 0)
				{
					Console.Out.WriteLine(frameText);
				}
			}
		}

		#endregion

		#region Nested types

		/// <summary>
		/// A 1×1 texture that needs no source.
		/// </summary>
		private sealed class PixelTextureResource : TextureResource
		{
			public PixelTextureResource()
			{
				Width = 1;
				Height = 1;
			}
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// A graphics agent.
	/// </summary>
	public interface IGraphicsAgent : IDisposable
	{
		/// <summary>
		/// East; 0 radians.
		/// </summary>
		public const float East = 0;

		/// <summary>
		/// East-northeast; 30 degrees, 0.5235988 radians.
		/// </summary>
		public const float EastNortheast = 0.5235988f;

		/// <summary>
		/// Northeast; 45 degrees, 0.7853982 radians.
		/// </summary>
		public const float Northeast = MathF.PI / 4;

		/// <summary>
		/// North-northeast; 60 degrees, 1.0471976 radians.
		/// </summary>
		public const float NorthNortheast = 1.0471976f;

		/// <summary>
		/// North; 90 degrees, 1.5707964 radians.
		/// </summary>
		public const float North = MathF.PI / 2;

		/// <summary>
		/// North-northwest; 120 degrees, 2.0943952 radians.
		/// </summary>
		public const float NorthNorthwest = 2.0943952f;

		/// <summary>
		/// Northwest; 135 degrees, 2.3561945 radians.
		/// </summary>
		public const float Northwest = 2.3561945f;

		/// <summary>
		/// West-northwest; 150 degrees, 2.617994 radians.
		/// </summary>
		public const float WestNorthwest = 2.617994f;

		/// <summary>
		/// West; 180 degrees, 3.1415927 radians.
		/// </summary>
		public const float West = MathF.PI;

		/// <summary>
		/// West-southwest; 210 degrees, 3.6651917 radians.
		/// </summary>
		public const float WestSouthwest = 3.6651917f;

		/// <summary>
		/// Southwest; 225 degrees, 3.926991 radians.
		/// </summary>
		public const float Southwest = 3.926991f;

		/// <summary>
		/// South-southwest; 240 degrees, 4.1887903 radians.
		/// </summary>
		public const float SouthSouthwest = 4.1887903f;

		/// <summary>
		/// South; 270 degrees, 4.712389 radians.
		/// </summary>
		public const float South = 4.712389f;

		/// <summary>
		/// South-southeast; 300 degrees, 5.235988 radians.
		/// </summary>
		public const float SouthSoutheast = 5.235988f;

		/// <summary>
		/// Southeast; 315 degrees, 5.4977875 radians.
		/// </summary>
		public const float Southeast = 5.4977875f;

		/// <summary>
		/// East-southeast; 330 degrees, 5.759587 radians.
		/// </summary>
		public const float EastSoutheast = 5.759587f;

		/// <summary>
		/// A shift magnitude.
		/// </summary>
		public const float HueShiftConstant = 0.577350f; // c = sin(30 deg)/sin(60 deg)=1/sqrt(3)=sqrt(3)/3

		/// <summary>
		/// 360 degrees, 6.2831855 radians.
		/// </summary>
		public const float TwoPI = MathF.PI * 2;

		/// <summary>
		/// Gets the Active Screen Resolution of the native display.
		/// </summary>
		Rectangle2D ActiveScreenResolution { get; }

		/// <summary>
		/// Gets or sets the Custom Frame Rate to use when <see cref="UnlockFrameRate"/> is <c>true</c>.
		/// </summary>
		int CustomFrameRate { get; set; }

		/// <summary>
		/// Gets the internal render height, in pixels.
		/// </summary>
		int Height { get; }

		/// <summary>
		/// Gets the loaded icon square (equal width or height) dimension, in pixels.
		/// </summary>
		int IconDimension { get; }

		/// <summary>
		/// Gets or sets whether full screen (fullscreen) is enabled.
		/// </summary>
		bool IsFullscreen { get; set; }

		/// <summary>
		/// Gets the reference pixel.
		/// </summary>
		TextureResource? Pixel { get; }

		/// <summary>
		/// Gets the current render target, if any, otherwise <see cref="IGraphicsAgent.RenderTarget.Scene"/>.
		/// </summary>
		RenderTarget RenderTarget { get; }

		/// <summary>
		/// Gets the Internal Resolution.
		/// </summary>
		Rectangle2D Resolution { get; }

		/// <summary>
		/// Gets or sets whether synchronization with the vertical refresh rate of the graphics device is enabled.
		/// </summary>
		bool SyncWithVerticalRefresh { get; set; }

		/// <summary>
		/// Gets or sets whether the internal render's <see cref="UnlockFrameRate"/> setting is reset to <c>true</c>, overriding frame rate calculations.
		/// </summary>
		/// <remarks>Default behavior is to enable fullscreen as a result of engine performance issues.</remarks>
		bool UnlockFrameRate { get; set; }

		/// <summary>
		/// Gets or sets whether the scene is drawn at your desired internal resolution and scaled to the present back buffer upon presentation.
		/// </summary>
		bool UseViewportResolution { get; set; }

		/// <summary>
		/// Gets the internal render width, in pixels.
		/// </summary>
		int Width { get; }

		/// <summary>
		/// Gets the Viewport Resolution, even if <see cref="UseViewportResolution"/> is <c>false</c>.
		/// </summary>
		Rectangle2D ViewportResolution { get; }

		/// <summary>
		/// Gets the working viewport height, in pixels.
		/// </summary>
		int ViewportHeight { get; }

		/// <summary>
		/// Gets the working viewport width, in pixels.
		/// </summary>
		int ViewportWidth { get; }

		/// <summary>
		/// Loads the agent-managed content.
		/// </summary>
		void Load();

		/// <summary>
		/// Begins a streamed rendering cycle.
		/// </summary>
		/// <param name="isDeferred">An optional, also streamed, deferred mode request.</param>
		/// <param name="samplerStateIsPointClamp">Whether textures are sampled with point clamping.</param>
		void Begin(bool isDeferred = false, bool samplerStateIsPointClamp = false);

		/// <summary>
		/// Clears the graphics device buffers to default.
		/// </summary>
		void Clear();

		/// <summary>
		/// Clears the graphics device buffers to a given <see cref="Color"/>.
		/// </summary>
		/// <param name="color">The color to fill the buffer with.</param>
		void Clear(Color color);

		/// <summary>
		/// Draws a texture resource at location (0, 0).
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		void Draw(TextureResource textureResource);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="position">The location to draw the texture, where (0, 0) is the top-left-most corner of the screen.</param>
		/// <remarks>The dimensions of <paramref name="textureResource"/> determine what is drawn.</remarks>
		void Draw(TextureResource textureResource, Point2D position);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		void Draw(TextureResource textureResource, Rectangle2D destination);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		void Draw(TextureResource textureResource, Rectangle2D destination, Color colorMask);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		/// <param name="flashColor">A flash color for the entire texture stack.</param>
		void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift, Color flashColor);

		/// <summary>
		/// Draws a texture resource at a given position.
		/// </summary>
		/// <param name="textureResource">The texture to draw.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		/// <param name="rotation">A rotation of the sprite texture in units of radians.</param>
		void Draw(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift, float rotation);

		/// <summary>
		/// Draws a render target at location (0, 0).
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		void Draw(RenderTarget target);

		/// <summary>
		/// Draws a render target at a given position.
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		/// <param name="position">The location to draw the target, where (0, 0) is the top-left-most corner of the screen.</param>
		/// <remarks>The dimensions of <paramref name="target"/> determine what is drawn.</remarks>
		void Draw(RenderTarget target, Point2D position);

		/// <summary>
		/// Draws a render target at a given position.
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		/// <param name="destination">The region to draw the target <paramref name="target"/> into.</param>
		void Draw(RenderTarget target, Rectangle2D destination);

		/// <summary>
		/// Draws a render target at a given position.
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		/// <param name="source">The source (cropping) region of the target being drawn.</param>
		/// <param name="destination">The region to draw the target <paramref name="target"/> into.</param>
		void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination);

		/// <summary>
		/// Draws a render target at a given position.
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		/// <param name="destination">The region to draw the target <paramref name="target"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire target stack.</param>
		void Draw(RenderTarget target, Rectangle2D destination, Color colorMask);

		/// <summary>
		/// Draws a render target at a given position.
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		/// <param name="source">The source (cropping) region of the target being drawn.</param>
		/// <param name="destination">The region to draw the target <paramref name="target"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire target stack.</param>
		void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination, Color colorMask);

		/// <summary>
		/// Draws a render target at a given position.
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		/// <param name="source">The source (cropping) region of the target being drawn.</param>
		/// <param name="destination">The region to draw the target <paramref name="target"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire target stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift);

		/// <summary>
		/// Draws a render target at a given position.
		/// </summary>
		/// <param name="target">The render target to draw.</param>
		/// <param name="source">The source (cropping) region of the target being drawn.</param>
		/// <param name="destination">The region to draw the target <paramref name="target"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire target stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		/// <param name="flashColor">A flash color for the entire target stack.</param>
		void Draw(RenderTarget target, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift, Color flashColor);

		/// <summary>
		/// Draws a border (outline rectangle).
		/// </summary>
		/// <param name="textureResource">The texture to populate the destination with.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		void DrawBorder(TextureResource textureResource, Rectangle2D destination);

		/// <summary>
		/// Draws a border (outline rectangle).
		/// </summary>
		/// <param name="textureResource">The texture to populate the destination with.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		void DrawBorder(TextureResource textureResource, Rectangle2D destination, Color colorMask);

		/// <summary>
		/// Draws a border (outline rectangle).
		/// </summary>
		/// <param name="textureResource">The texture to populate the destination with.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void DrawBorder(TextureResource textureResource, Rectangle2D destination, Color colorMask, float hueShift);

		/// <summary>
		/// Draws a border (outline rectangle).
		/// </summary>
		/// <param name="textureResource">The texture to populate the destination with.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		void DrawBorder(TextureResource textureResource, Rectangle2D source, Rectangle2D destination);

		/// <summary>
		/// Draws a border (outline rectangle).
		/// </summary>
		/// <param name="textureResource">The texture to populate the destination with.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		void DrawBorder(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask);

		/// <summary>
		/// Draws a border (outline rectangle).
		/// </summary>
		/// <param name="textureResource">The texture to populate the destination with.</param>
		/// <param name="source">The source (cropping) region of the texture being drawn.</param>
		/// <param name="destination">The region to draw the texture <paramref name="textureResource"/> into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void DrawBorder(TextureResource textureResource, Rectangle2D source, Rectangle2D destination, Color colorMask, float hueShift);

		/// <summary>
		/// Draws a circle.
		/// </summary>
		/// <param name="position">The origin point/center of the desired circuit.</param>
		/// <param name="radius">The radial distance to location of vertices.</param>
		/// <param name="sides">The number of equidistant phasing points of the circumference to calculate positions from, where each is defined as the target <paramref name="radius"/> distance away. Here, a line is drawn from the <paramref name="position"/> to each equidistant vertex, forming triangles.</param>
		/// <param name="color">The circle's color.</param>
		void DrawCircle(Point2D position, float radius, int sides, Color color);

		/// <summary>
		/// Draws an icon from a source manifest (sprite sheet).
		/// </summary>
		/// <param name="index">The zero-based index of the icon to draw.</param>
		/// <param name="destination">The region to draw the icon into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		void DrawIcon(int index, Rectangle2D destination, Color colorMask);

		/// <summary>
		/// Draws an icon from a source manifest (sprite sheet).
		/// </summary>
		/// <param name="index">The zero-based index of the icon to draw.</param>
		/// <param name="destination">The region to draw the icon into.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void DrawIcon(int index, Rectangle2D destination, Color colorMask, float hueShift);

		/// <summary>
		/// Draws a string.
		/// </summary>
		/// <param name="font">The font, including a color mask and flash color, to draw with.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="position">The origin point/location to draw the text from. See remarks.</param>
		/// <param name="fontResource">The font resource to use for glyph selection.</param>
		/// <remarks>
		/// <para>
		/// The text starts drawing at vertical top baseline, so <c><paramref name="position"/> + (new Point(0, <see cref="Rectangle2D.Height"/>))</c> is where the text will appear first.
		/// </para>
		/// </remarks>
		void DrawString(FontResource fontResource, string text, Models.Natives.Font font, Point2D position);

		/// <summary>
		/// Ends a streamed rendering cycle.
		/// </summary>
		void End();

		/// <summary>
		/// Fills the destination region with the specified color.
		/// </summary>
		/// <param name="destination">The destination region.</param>
		/// <param name="color">The filling color.</param>
		void Fill(Rectangle2D destination, Color color);

		/// <summary>
		/// Retrieves the names of animations loaded within a structured animation model.
		/// </summary>
		/// <param name="modelResource">The model resource to enumerate.</param>
		/// <returns>The model names if any were found, otherwise an empty enumeration of strings.</returns>
		IReadOnlyList<string> GetAnimations(ModelResource modelResource);

		/// <summary>
		/// Retrieves the orthographic projection matrix with specified parameters.
		/// </summary>
		/// <param name="distance">The focal distance, measured in units.</param>
		/// <param name="unit">The unit, as found in <seealso cref="TextureResource.Unit"/>.</param>
		/// <param name="twoDimensionMode">An optional, custom two-dimensional mode toggle.</param>
		/// <returns>An orthographic projection matrix.</returns>
		Matrix4 GetOrthographicProjectionMatrix(float distance, float unit, bool twoDimensionMode = false);

		/// <summary>
		/// Retrieves the orthographic view matrix with specified parameters.
		/// </summary>
		/// <param name="cameraTarget">The desired target that the graphics device should render to.</param>
		/// <param name="rotation">The rotation of the world mesh rendered in all about axes, measured in radians.</param>
		/// <param name="unit">The unit, as found in <seealso cref="TextureResource.Unit"/>.</param>
		/// <param name="twoDimensionMode">An optional, custom two-dimensional mode toggle.</param>
		/// <returns>An orthographic view matrix.</returns>
		Matrix4 GetOrthographicViewMatrix(Vector3D cameraTarget, Vector3D rotation, float unit, bool twoDimensionMode = false);

		/// <summary>
		/// Retrieves the perspective projection size and shape with respect to render target aspect ratio, render target dimensions as <seealso cref="IGraphicsAgent.Width"/> and <seealso cref="IGraphicsAgent.Height"/>, and testament to axes alignment by expressing a Forward / Right / Up manifest and the Quake engine.
		/// </summary>
		/// <param name="fov">The field-of-view, as a vertical (y-axis) angle that is never equal to or exceeding 360 degrees.</param>
		/// <returns>A perspectival projection matrix as a field-of-view perspective.</returns>
		Matrix4 GetPerspectiveProjectionMatrix(float fov);

		/// <summary>
		/// Retrieves the perspective projection view with respect to the <paramref name="firstPersonMode"/>. In <paramref name="firstPersonMode"/> mode, the <paramref name="distance"/> property instead represents what would be otherwise considered distance from the virtual origin and subsequently not calculated as such. Sanity checks are recommended for this feature, which is designed for administration and debugging more so than in-game effect.
		/// </summary>
		/// <param name="distance">The focal distance, measured in units.</param>
		/// <param name="cameraTarget">The desired target that the graphics device should render to.</param>
		/// <param name="rotation">The rotation of the world mesh rendered in all about axes, measured in radians.</param>
		/// <param name="firstPersonMode">The stance of the simulated camera is moved to the target's eyes, mitigating vertical upward and downward frame placement.</param>
		/// <returns>A perspective view matrix.</returns>
		Matrix4 GetPerspectiveViewMatrix(float distance, Vector3D cameraTarget, Vector3D rotation, bool firstPersonMode);

		/// <summary>
		/// Retrieves a pixel coordinate from a virtual, XYZ position.
		/// </summary>
		/// <param name="position">The desired virtual position to test.</param>
		/// <returns>The pixel coordinate the graphics hardware would have used, assuming no rendering took place.</returns>
		Point2D GetPixelCoordinate(Vector3D position);

		/// <summary>
		/// Loads an icon resource.
		/// </summary>
		/// <param name="source">The path to the resource.</param>
		/// <param name="dimension">The dimension, in pixels, of each loaded icon in the manifest. The image is assumed to be square.</param>
		void LoadIcons(string source, int dimension);

		/// <summary>
		/// Measures the size of a string with the given font.
		/// </summary>
		/// <param name="text">The text to measure.</param>
		/// <param name="fontResource">The font definition to use to measure.</param>
		/// <returns>A rectangle that roughly bounds the region of influence for drawing the text.</returns>
		Rectangle2D MeasureString(string text, FontResource fontResource);

		/// <summary>
		/// Measures the size of a texture resource.
		/// </summary>
		/// <param name="textureResource">The texture resource to measure.</param>
		/// <returns>A rectangle that roughly bounds the region of influence for drawing the texture <paramref name="textureResource"/>.</returns>
		Rectangle2D MeasureTexture(TextureResource textureResource);

		/// <summary>
		/// Renders a loaded mesh.
		/// </summary>
		/// <param name="meshResource">The model resource to render.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire mesh (model) stack.</param>
		/// <param name="translation">An optional, added position translation.</param>
		/// <param name="hueShift">An optional rotation of the hue of the color mask.</param>
		void Render(MeshResource meshResource, Color colorMask, Vector3D? translation = default, float hueShift = 0);

		/// <summary>
		/// Renders a texture onto a position that faces a <seealso cref="IGraphicsAgent.SetPerspectiveFOVCamera(float, Vector3D, Vector3D, float, bool)"/>.
		/// </summary>
		/// <param name="textureResource">The texture resource to display.</param>
		/// <param name="frame">The source rendering bounding box, into which a quad is constructed.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="position">The destination origin, as the upper-left-most corner, also measured in units from <seealso cref="Vector3D.Zero"/>.</param>
		/// <param name="scale">The magnified origin to use for scaling; (1, 1) is the scale of the <paramref name="frame"/>.</param>
		/// <param name="mirror">The horizontal rendering mirroring toggle.</param>
		/// <param name="flash">A flash color for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void RenderBillboard(TextureResource textureResource, Rectangle2D frame, Color colorMask, Vector3D position, Vector2D scale, bool mirror = false, Color? flash = default, float hueShift = 0);

		/// <summary>
		/// Renders a loaded mesh.
		/// </summary>
		/// <param name="colorMask">A color mask, used like <seealso cref="Blend.BlendModeMultiply"/>, which is applied to the entire image.</param>
		/// <param name="position">The model world position, measured in units.</param>
		/// <param name="rotation">The model rotation, measured in radians.</param>
		/// <param name="scale">The model scale; (1, 1, 1) is the unscaled size.</param>
		/// <param name="modelResource">The mesh resource to render.</param>
		/// <param name="flash">A flash color for the entire model (mesh) stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void RenderModel(ModelResource modelResource, Color colorMask, Vector3D position, Vector3D rotation, Vector3D scale, Color? flash = default, float hueShift = 0);

		/// <summary>
		/// Renders a texture onto a quad (or sprite) object.
		/// </summary>
		/// <param name="frame">The source rendering bounding box, into which a quad is constructed.</param>
		/// <param name="textureResource">The texture resource to display.</param>
		/// <param name="colorMask">A multiplicative color mask for the entire texture stack.</param>
		/// <param name="scale">The magnified origin to use for scaling; (1, 1) is the scale of the <paramref name="frame"/>.</param>
		/// <param name="mirror">The horizontal rendering mirroring toggle.</param>
		/// <param name="position">The destination origin, as the upper-left-most corner, also measured in units from <seealso cref="Vector3D.Zero"/>.</param>
		/// <param name="rotation">A rotation of the sprite texture.</param>
		/// <param name="flash">A flash color for the entire texture stack.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		/// <param name="earlyRotation">An optional rotation to use before all other calculations. A good use case of this is drawing a sampled image onto a mesh surface and peppering in normals information to the point affected by light, incidentally.</param>
		void RenderQuad(TextureResource textureResource, Rectangle2D frame, Color colorMask, Vector3D position, Vector3D rotation, Vector2D scale, bool mirror = false, Color? flash = default, float hueShift = 0, Vector3D? earlyRotation = null);

		/// <summary>
		/// Renders a sampled panoramic image onto the skysphere ready for rendering.
		/// </summary>
		/// <param name="textureResource">The texture resource to display.</param>
		/// <param name="frame">The source rendering bounding box, into which a quad is constructed.</param>
		/// <param name="panX">A horizontal movement offset for the panoramic image.</param>
		/// <param name="panY">A vertical movement offset for the panoramic image.</param>
		/// <param name="hueShift">A rotation of the hue of the color mask.</param>
		void RenderSkySphere(TextureResource textureResource, Rectangle2D frame, float panX, float panY, float hueShift = 0);

		/// <summary>
		/// Renders the preset sky sphere model.
		/// </summary>
		void RenderSkySphereBase();

		/// <summary>
		/// Draws a render target using linear scaling.
		/// </summary>
		/// <param name="target">The target to draw.</param>
		void RenderTargetToScreen(RenderTarget target);

		/// <summary>
		/// Resolves a lighting buffer with a scene buffer and an ambient occlusion buffer.
		/// </summary>
		/// <param name="lights">The collection of lights to populate the lighting pass with.</param>
		void ResolveLighting(ICollection<Light> lights);

		/// <summary>
		/// Sends a render target stream to a callback function.
		/// </summary>
		/// <param name="target">The target to stream to the callback.</param>
		/// <param name="callback">A callback function that receives the incoming target stream.</param>
		void SendRenderTargetStreamToCallback(RenderTarget target, Action<byte[], int, int> callback);

		/// <summary>
		/// Sets the ambient light.
		/// </summary>
		/// <param name="color">The color to set the ambient light to.</param>
		void SetAmbientLight(Color color);

		/// <summary>
		/// Sets a model's animation.
		/// </summary>
		/// <param name="modelResource">The model resource to update.</param>
		/// <param name="animation">The animation to set the model to.</param>
		void SetAnimation(ModelResource modelResource, string animation);

		/// <summary>
		/// Applies the Deferred Render Targets to the graphics stack for use. Remember to invoke this method if in deferred mode, otherwise the scene and diffuse buffers will not be reflectively updated.
		/// </summary>
		void SetDeferredRenderTargets();

		/// <summary>
		/// Force-replaces the internal render texture dimensions. Default behavior is to allow <see cref="GraphicsAgent"/> to auto-size the internal render texture.
		/// </summary>
		/// <param name="width">The width of the internal render, in <see cref="Resolution"/> spacing.</param>
		/// <param name="height">The height of the internal render, in <see cref="Resolution"/> spacing.</param>
		void SetInternalResolution(int width, int height);

		/// <summary>
		/// Forcibly, overrides the viewport display dimensions.
		/// </summary>
		/// <param name="width">The new viewport display width, measured in <see cref="Resolution"/> spacing.</param>
		/// <param name="height">The new viewport display height, measured in <see cref="Resolution"/> spacing.</param>
		void SetViewportResolution(int width, int height);

		/// <summary>
		/// Sets the directional light.
		/// </summary>
		/// <param name="color">The color to tint the scene.</param>
		/// <param name="direction">The direction of the light, calculated during rendering with respect to each position's normal.</param>
		void SetDirectionalLight(Color color, Vector3D direction);

		/// <summary>
		/// Sets the orthographic camera view.
		/// </summary>
		/// <param name="distance">The focal distance, measured in units.</param>
		/// <param name="cameraTarget">The desired target that the graphics device should render to.</param>
		/// <param name="rotation">The rotation of the world mesh rendered in all about axes, measured in radians.</param>
		/// <param name="unit">The unit, as found in <seealso cref="TextureResource.Unit"/>.</param>
		/// <param name="twoDimensionMode">An optional, custom two-dimensional mode toggle.</param>
		void SetOrthographicCamera(float distance, Vector3D cameraTarget, Vector3D rotation, float unit, bool twoDimensionMode = false);

		/// <summary>
		/// Sets the perspective camera view with test in/against the origin.
		/// </summary>
		/// <param name="distance">The focal distance, measured in units.</param>
		/// <param name="cameraTarget">The desired target that the graphics device should render to.</param>
		/// <param name="rotation">The rotation of the world mesh rendered in all about axes, measured in radians.</param>
		/// <param name="fov">The field-of-view, as a vertical (y-axis) angle that is never equal to or exceeding 360 degrees.</param>
		/// <param name="firstPersonMode">The stance of the simulated camera is moved to the target's eyes, mitigating vertical upward and downward frame placement.</param>
		void SetPerspectiveFOVCamera(float distance, Vector3D cameraTarget, Vector3D rotation, float fov, bool firstPersonMode = false);

		/// <summary>
		/// Sets the rendering fog parameters.
		/// </summary>
		/// <param name="enabled">The Enabled fog behavior toggle.</param>
		/// <param name="start">The Start-of-range fog behavior, measured in units.</param>
		/// <param name="end">The End-of-range fog behavior, measured in units.</param>
		/// <param name="fogHeightStart">The Fog Height Fall Off start of the height fog range.</param>
		/// <param name="fogHeightFalloff">The Fog Height Fall Off end of the height fog range.</param>
		/// <param name="color">The fog color applied to landscape and skysphere.</param>
		void SetRenderingFog(bool enabled, float start, float end, float fogHeightStart, float fogHeightFalloff, Color color);

		/// <summary>
		/// Sets the graphics hardware's <see cref="RenderTarget"/>.
		/// </summary>
		/// <param name="target">The target, per <see cref="RenderTarget"/>, to set to the the graphics chipset.</param>
		void SetRenderTarget(RenderTarget target = RenderTarget.Scene);

		/// <summary>
		/// Updates a model's animation.
		/// </summary>
		/// <param name="modelResource">The model resource to update.</param>
		/// <param name="interval">The amount of time passed since the last frame.</param>
		void UpdateAnimation(ModelResource modelResource, TimeSpan interval);
	}
}

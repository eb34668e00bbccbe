using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

using System;
using System.Collections.Generic;
using System.IO;

namespace BELTEZA.Game.Shared.Agents
{
    #region Enumerations

    /// <summary>
    /// Names the frame buffers that rendering writes to and that CaptureScreenshot can read from;
    /// Diffuse and Normal pack extra data into their colour channels as described on each member.
    /// </summary>
    public enum RenderTarget
    {
        /// <summary>
        /// No name required.
        /// </summary>
        Screen,

        /// <summary>
        /// No name required.
        /// </summary>
        Scene,

        /// <summary>
        /// No name required.
        /// </summary>
        UserInterface,

        /// <summary>
        /// No name required.
        /// </summary>
        ShadowMap,

        /// <summary>
        /// RGB
        ///             Scene: R = 0, G = 0, B = 0.
        ///             Map: R = Model UniqueID, G = Animation Frame, B = Dithering Color.
        /// </summary>
        Diffuse,

        /// <summary>
        /// RGB: X = R, Y = G, Z = B (Vector 3 Normals).
        /// </summary>
        Normal,

        /// <summary>
        /// No name required.
        /// </summary>
        Depth,

        /// <summary>
        /// No name required.
        /// </summary>
        DeferredScene,

        /// <summary>
        /// No name required.
        /// </summary>
        PostDeferredScene,

        /// <summary>
        /// No name required.
        /// </summary>
        LightDebug,

        /// <summary>
        /// No name required.
        /// </summary>
        Temporary,
    }

    /// <summary>
    /// Lifetime passed to RegisterResourceUsage; None declares no lasting claim on the resource,
    /// while Persist marks it to be kept.
    /// </summary>
    public enum ResourceLifetime
    {
        /// <summary>
        /// No name required.
        /// </summary>
        None,

        /// <summary>
        /// No name required.
        /// </summary>
        Persist
    }

    #endregion Enumerations

    /// <summary>
    /// <para>Provides names of compatible media files for Embedded resources.</para>
    /// </summary>
    public interface IResourceAgent : IDisposable
    {
        #region Fields

        /// <summary>
        /// <para>Provides name of Courier Prime bold embedded font.</para>
        /// </summary>
        public const string EmbeddedFontBold = "CourierPrime-Bold.ttf";

        /// <summary>
        /// <para>Provides name of Courier Prime bold italic embedded font.</para>
        /// </summary>
        public const string EmbeddedFontBoldItalic = "CourierPrime-BoldItalic.ttf";

        /// <summary>
        /// <para>Provides name of Courier Prime italic embedded font.</para>
        /// </summary>
        public const string EmbeddedFontItalic = "CourierPrime-Italic.ttf";

        /// <summary>
        /// <para>Provides name of Courier Prime regular embedded font.</para>
        /// </summary>
        public const string EmbeddedFontRegular = "CourierPrime-Regular.ttf";

        #endregion Fields

        #region Properties

        /// <summary>
        /// <para>Gets Courier Prime (regular) embedded font as a Font object.</para>
        /// </summary>
        Font EmbeddedFont { get; }

        /// <summary>
        /// <para>Gets Courier Prime (regular) embedded font as a FontResource object.</para>
        /// </summary>
        FontResource EmbeddedFontResource { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Captures screenshot from a given render target.</para>
        /// <para>Uses frame buffer data from current rendering pass to generate texture resource in order that it can be scaled and/or repositioned during presentation as sprite on screen.</para>
        /// <para>Can be called at any time. If called at an incompatible stage of rendering, method will substitute using scene render target frame buffer data or return a blank screen.</para>
        /// </summary>
        /// <param name="target">The Render Target that image will be captured from.</param>
        /// <returns>Texture representation of captured image as generated texture resource.</returns>
        GeneratedTextureResource CaptureScreenshot(RenderTarget target);

        /// <summary>
        /// <para>Clears all framebuffers.</para>
        /// <para>Also responsible for preparing to load a new save file.</para>
        /// </summary>
        void CleanupResources();

        /// <summary>
        /// <para>Clears render target and shadow framebuffers.</para>
        /// <para>Should be called at beginning of each rendering pass or when clearing should be manually performed before drawing and rendering, regardless of RenderTargets and drawing mode.</para>
        /// </summary>
        void Clear();

        /// <summary>
        /// Builds an animated mesh from a vector set and a texture. It is the animated counterpart
        /// of GenerateMesh and takes the same inputs, returning an AnimatedMeshResource instead of
        /// a MeshResource.
        /// </summary>
        AnimatedMeshResource GenerateAnimatedMesh(List<MeshVector> meshVectors, TextureResource meshTexture);

        /// <summary>
        /// <para>Generates Mesh representation utilizing given set of vectors and data.</para>
        /// <para>Ensures that Renderer is ready to create a new mesh before exchanging with a call.</para>
        /// </summary>
        /// <param name="meshVectors">Unique mesh vector set that finalizes a static 3D model.</param>
        /// <param name="meshTexture">Texture asset to be applied to available properties, e.g. Diffuse Color, Illuminant, Reflection, Specular Power, Refraction, Transparency, etc.</param>
        /// <returns>Mesh representation of given data as generated mesh resource.</returns>
        MeshResource GenerateMesh(List<MeshVector> meshVectors, TextureResource meshTexture);

        /// <summary>
        /// <para>Generates sprite image for use with Character Model.</para>
        /// <para>Includes head, body, hair, arms, and legs.</para>
        /// <para>Also adheres to positional offsets as expected.</para>
        /// </summary>
        /// <param name="characterModel">Actor representation to use when drawing image.</param>
        /// <returns>Generated texture resource representing sprite layer from character model.</returns>
        GeneratedTextureResource GenerateSpriteLayerTexture(CharacterModel characterModel);

        /// <summary>
        /// <para>Generates texture resource for out-of-band operations.</para>
        /// </summary>
        /// <param name="width">Available render region width, measured in pixels.</param>
        /// <param name="height">Available render region height, measured in pixels.</param>
        /// <param name="data">One dimensional array of color elements. Expression: Array length = Width * Height.</param>
        GeneratedTextureResource GenerateTexture(int width, int height, Color[] data);

        /// <summary>
        /// <para>Generates texture resource for out-of-band operations.</para>
        /// </summary>
        /// <param name="width">Available render region width, measured in pixels.</param>
        /// <param name="height">Available render region height, measured in pixels.</param>
        /// <param name="data">One dimensional array of color elements. Expression: Array length = Width * Height.</param>
        GeneratedTextureResource GenerateTexture(int width, int height, OptimizedColor[] data);

        /// <summary>
        /// <para>Initializes a new resource agent.</para>
        /// </summary>
        void Initialize();

        /// <summary>
        /// <para>Gets audio resource object from generic object.</para>
        /// </summary>
        /// <param name="id">File identifier.</param>
        /// <returns>Audio object.</returns>
        object GetAudio(string id);

        /// <summary>
        /// <para>Parses audio background loop information given a music resource.</para>
        /// <para>Reflects beginning loop point and loop point length as sample sizes, which will need to be compared against pulse-code modulation buffer capacity.</para>
        /// </summary>
        /// <param name="musicResource">Source of music resource to retrieve the required parameters for transaction.</param>
        /// <returns>Beginning loop point and loop point length as sample sizes.</returns>
        (long beginningLoopPoint, long loopPointLength) GetAudioLoopInformationAsSamples(MusicResource musicResource);

        /// <summary>
        /// <para>Parses audio background loop information given a music resource.</para>
        /// <para>Reflects beginning loop point and loop point length as time spans.</para>
        /// </summary>
        /// <param name="musicResource">Source of music resource to retrieve the required parameters for transaction.</param>
        /// <returns>Beginning loop point and loop point length as time spans.</returns>
        (TimeSpan beginningLoopPoint, TimeSpan loopPointLength) GetAudioLoopInformationAsTimeSpan(MusicResource musicResource);

        /// <summary>
        /// <para>Gets data object from registry or file.</para>
        /// </summary>
        /// <typeparam name="T">Class type of resource.</typeparam>
        /// <param name="id">File identifier.</param>
        /// <returns>Resource object (unboxed data type).</returns>
        T GetData<T>(string id) where T : class;

        /// <summary>
        /// <para>Gets static/read-only content database from file.</para>
        /// </summary>
        /// <typeparam name="T">Class type of resource.</typeparam>
        /// <returns>Resource database object (unboxed data type).</returns>
        T GetDatabase<T>() where T : class;

        /// <summary>
        /// <para>Gets font object from registry.</para>
        /// </summary>
        /// <param name="fontFamily">Font family.</param>
        /// <param name="fontSize">Font size.</param>
        /// <returns>Constant (read-only) font object.</returns>
        object GetFont(string fontFamily, int fontSize);

        /// <summary>
        /// <para>Gets static/read-only model object from file or provides makeshift product from existing copy.</para>
        /// </summary>
        /// <param name="id">File identifier.</param>
        /// <returns>Constant (read-only) model object.</returns>
        object GetModelInstance(string id);

        /// <summary>
        /// <para>Gets shader byte code from registry or file.</para>
        /// </summary>
        /// <param name="id">File identifier.</param>
        /// <returns>Resource object.</returns>
        byte[] GetShaderByteCode(string id);

        /// <summary>
        /// <para>Gets texture object from registry or file.</para>
        /// </summary>
        /// <param name="id">File identifier.</param>
        /// <returns>Texture object.</returns>
        object GetTexture(string id);

        /// <summary>
        /// <para>Gets texture object from memory.</para>
        /// </summary>
        /// <param name="buffer">Stream of bytes to precisely match the constructor of desired record format.</param>
        /// <returns>Texture object.</returns>
        object GetTexture(byte[] buffer);

        /// <summary>
        /// <para>Gets static/read-only video object from file or provides makeshift product from existing copy.</para>
        /// </summary>
        /// <param name="id">File identifier.</param>
        /// <returns>Constant (read-only) video object.</returns>
        object GetVideo(string id);

        /// <summary>
        /// <para>Shifts (tints) coloration of texture resource given scalar argument measurement.</para>
        /// <para>Target texture should be rendered beforehand.</para>
        /// </summary>
        /// <param name="texture">Texture to shift colors for.</param>
        /// <param name="hueShift">Given hue-scaled measurement.</param>
        TextureResource HueShiftTexture(TextureResource texture, float hueShift);

        /// <summary>
        /// <para>Generates a font using memory stream.</para>
        /// <para>Used for video game which utilizes unique (hacky) fonts.</para>
        /// </summary>
        /// <param name="fontFamily">Font family.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="stream">Memory stream.</param>
        /// <returns>Constant (read-only) font object.</returns>
        object InjectFont(string fontFamily, int fontSize, Stream stream);

        /// <summary>
        /// <para>Reads pixels from texture resource.</para>
        /// </summary>
        /// <param name="texture">Source resource.</param>
        Color[] ReadPixelsFromTexture(TextureResource texture);

        /// <summary>
        /// <para>Declares lifetime of object.</para>
        /// </summary>
        void RegisterResourceUsage(string id, ResourceLifetime lifetime);

        /// <summary>
        /// <para>Retrieves a model, but only if it has already been created and cached.</para>
        /// <para>Used in situations where character model is loaded (in place of) sprite image.</para>
        /// </summary>
        /// <param name="id">Source file that model has been parsed into.</param>
        /// <returns>Model object if found within pre-existing cache.</returns>
        object TryLoadModel(string id);

        /// <summary>
        /// <para>Declares termination (expiration) of object.</para>
        /// </summary>
        void UnregisterResourceUsage(string id);

        /// <summary>
        /// <para>Writes pixels to generated texture resource.</para>
        /// </summary>
        /// <param name="texture">Source resource (promise).</param>
        /// <param name="pixels">Source array.</param>
        void WritePixelsToTexture(GeneratedTextureResource texture, OptimizedColor[] pixels);

        #endregion Methods
    }
}

namespace BELTEZA.Game.Shared.Constants
{
    /// <summary>
    /// Defines the file types used for loading resources.
    /// </summary>
    public static class SupportedFileTypes
    {
        /// <summary>
        /// Audio
        /// </summary>
        public static string[] Audio = new[] { ".aiff", ".mp3", ".wma", ".wav", ".ogg" };

        /// <summary>
        /// Fonts
        /// </summary>
        public static string[] Fonts = new[] { ".otf", ".ttf" };

        /// <summary>
        /// Images
        /// </summary>
        public static string[] Images = new[] { ".png", ".jpg", ".jpeg", ".bmp" };

        /// <summary>
        /// Models
        /// </summary>
        public static string[] Models = new[] { ".gltf", ".glb" };

        /// <summary>
        /// Images and Models
        /// </summary>
        public static string[] ImagesAndModels = new[] { ".png", ".jpg", ".jpeg", ".bmp", ".gltf", ".glb" };

        /// <summary>
        /// Videos
        /// </summary>
        public static string[] Videos = new[] { ".ogm", ".ogg" };
    }
}

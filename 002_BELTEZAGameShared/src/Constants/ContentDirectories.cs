using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Constants
{
    /// <summary>
    /// Defines the directories used for loading resources.
    /// </summary>
    public static class ContentDirectories
    {
        /// <summary>
        /// Content
        /// </summary>
        public const string BasePath = "Content";

        /// <summary>
        /// Animations
        /// </summary>
        public const string Animations = "Animations";

        /// <summary>
        /// Battlers
        /// </summary>
        public const string Battlers = "Battlers";

        /// <summary>
        /// Characters
        /// </summary>
        public const string Characters = "Characters";

        /// <summary>
        /// Cores
        /// </summary>
        public const string Cores = "Cores";

        /// <summary>
        /// Doodads
        /// </summary>
        public const string Doodads = "Doodads";

        /// <summary>
        /// Fonts
        /// </summary>
        public const string Fonts = "Fonts";

        /// <summary>
        /// Images
        /// </summary>
        public const string Images = "Images";

        /// <summary>
        /// Maps
        /// </summary>
        public const string Maps = "Maps";

        /// <summary>
        /// Models
        /// </summary>
        public const string Models = "Models";

        /// <summary>
        /// Music
        /// </summary>
        public const string Music = "Music";

        /// <summary>
        /// Parallax
        /// </summary>
        public const string Parallax = "Parallax";

        /// <summary>
        /// Portraits
        /// </summary>
        public const string Portraits = "Portraits";

        /// <summary>
        /// SFX
        /// </summary>
        public const string SoundEffects = "SFX";

        /// <summary>
        /// Tiles
        /// </summary>
        public const string Tiles = "Tiles";

        /// <summary>
        /// Titles
        /// </summary>
        public const string Titles = "Titles";

        /// <summary>
        /// UI
        /// </summary>
        public const string UserInterface = "UI";

        /// <summary>
        /// The list of core game directories.
        /// </summary>
        public static IEnumerable<string> Directories = new string[]
        {
            Animations,
            Battlers,
            Cores,
            Characters,
            Doodads,
            Fonts,
            Images,
            Maps,
            Models,
            Music,
            Parallax,
            Portraits,
            SoundEffects,
            Tiles,
            Titles,
            UserInterface
        };
    }
}

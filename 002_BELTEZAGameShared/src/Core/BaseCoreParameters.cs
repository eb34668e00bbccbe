/*
 * Holds game-wide settings for core parameter types: four interface sound effects, title, window
 * and viewport sizes, and master volumes. Every setter passes its value through the inherited
 * UpdateProperty.
 */
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Core
{
    /// <summary>
    /// The base game core parameters.
    /// </summary>
    public abstract class BaseCoreParameters : Observable, ICoreParameters
    {
        #region Game Parameters

        /// <summary>
        /// Each sound effect starts as its own new Sound instance, so none of the four is null
        /// before being assigned.
        /// </summary>
        private Sound buzzerSoundEffect = new Sound();
        public Sound BuzzerSoundEffect { get => buzzerSoundEffect; set => UpdateProperty(ref buzzerSoundEffect, value); }

        private Sound cancelSoundEffect = new Sound();
        public Sound CancelSoundEffect { get => cancelSoundEffect; set => UpdateProperty(ref cancelSoundEffect, value); }

        private Sound confirmSoundEffect = new Sound();
        public Sound ConfirmSoundEffect { get => confirmSoundEffect; set => UpdateProperty(ref confirmSoundEffect, value); }

        private Sound cursorSoundEffect = new Sound();
        public Sound CursorSoundEffect { get => cursorSoundEffect; set => UpdateProperty(ref cursorSoundEffect, value); }

        /// <summary>
        /// Window size defaults to 640 by 480; the viewport size starts at the same values but is
        /// stored separately.
        /// </summary>
        private int height = 480;
        public int Height { get => height; set => UpdateProperty(ref height, value); }

        private float masterMusicVolume = 1.0f;
        /// <summary>
        /// Both volumes are clamped to the range 0 to 1 before storing, so 1.5 becomes 1 and -0.2
        /// becomes 0.
        /// </summary>
        public float MasterMusicVolume { get => masterMusicVolume; set => UpdateProperty(ref masterMusicVolume, MathF.Max(0, MathF.Min(1, value))); }

        private float masterSoundEffectVolume = 1.0f;
        public float MasterSoundEffectVolume { get => masterSoundEffectVolume; set => UpdateProperty(ref masterSoundEffectVolume, MathF.Max(0, MathF.Min(1, value))); }

        /// <summary>
        /// Title has no default and stays null until set.
        /// </summary>
        private string title;
        public string Title { get => title; set => UpdateProperty(ref title, value); }

        private bool useViewportResolution = false;
        public bool UseViewportResolution { get => useViewportResolution; set => UpdateProperty(ref useViewportResolution, value); }

        private int width = 640;
        public int Width { get => width; set => UpdateProperty(ref width, value); }

        private int viewportHeight = 480;
        public int ViewportHeight { get => viewportHeight; set => UpdateProperty(ref viewportHeight, value); }

        private int viewportWidth = 640;
        public int ViewportWidth { get => viewportWidth; set => UpdateProperty(ref viewportWidth, value); }

        #endregion
    }
}

using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Transitions.Scene;
using System;

namespace BELTEZA.Game.RPGCore.Models.Database.System.Scenes
{
    /// <summary>
    /// Defines the configuration for the Title scene.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Observable" />
    public class SceneTitleDatabase : BELTEZA.Game.Shared.Models.Observable
    {
        #region Fields

        /// <summary>
        /// The title background is black by default and the music field stays null until assigned.
        /// </summary>
        private Color backgroundColor = Color.Black;
        private BELTEZA.Game.Shared.Models.Natives.Music backgroundMusic;
        /// <summary>
        /// Each scene gets its own fade-in and fade-out transition instances by default.
        /// </summary>
        private BaseSceneTransition enterTransition = new FadeInSceneTransition();
        private BaseSceneTransition exitTransition = new FadeOutSceneTransition();
        /// <summary>
        /// Both identifiers start as Guid.Empty until a loading screen and a menu interface are
        /// assigned.
        /// </summary>
        private Guid loadingScreenID;
        private Guid menuUserInterfaceID;
        /// <summary>
        /// The title scene is skipped by default.
        /// </summary>
        private bool skipScene = true;

        #endregion

        /// <summary>
        /// Gets or sets the background color to use
        /// with this scene's background.
        /// </summary>
        /// <value>The color of the background.</value>
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { UpdateProperty(ref backgroundColor, value); }
        }

        /// <summary>
        /// Gets or sets the background music to play for this scene.
        /// </summary>
        /// <value>The background music.</value>
        public BELTEZA.Game.Shared.Models.Natives.Music BackgroundMusic
        {
            get { return backgroundMusic; }
            set { UpdateProperty(ref backgroundMusic, value); }
        }

        /// <summary>
        /// Gets or sets the transition to use when entering this scene.
        /// </summary>
        /// <value>The enter transition.</value>
        public BaseSceneTransition EnterTransition
        {
            get { return enterTransition; }
            set { UpdateProperty(ref enterTransition, value); }
        }

        /// <summary>
        /// Gets or sets the transition to use when exiting this scene.
        /// </summary>
        /// <value>The exit transition.</value>
        public BaseSceneTransition ExitTransition
        {
            get { return exitTransition; }
            set { UpdateProperty(ref exitTransition, value); }
        }

        /// <summary>
        /// Gets or sets the loading screen ID for this scene.
        /// </summary>
        /// <value>The loading screen identifier.</value>
        public Guid LoadingScreenID
        {
            get { return loadingScreenID; }
            set { UpdateProperty(ref loadingScreenID, value); }
        }

        /// <summary>
        /// Gets or sets the ID of the menu user interface to
        /// use for this scene.
        /// </summary>
        /// <value>The menu user interface identifier.</value>
        public Guid MenuUserInterfaceID
        {
            get { return menuUserInterfaceID; }
            set { UpdateProperty(ref menuUserInterfaceID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this scene is skipped
        /// as soon as Title programs are complete and before
        /// starting a countdown to begin the Title scene.
        /// </summary>
        /// <value>
        ///   <c>true</c> to skip scene; otherwise, <c>false</c>.
        /// </value>
        public bool SkipScene
        {
            get { return skipScene; }
            set { UpdateProperty(ref skipScene, value); }
        }
    }
}

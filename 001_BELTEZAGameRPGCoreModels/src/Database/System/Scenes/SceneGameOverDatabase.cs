/*
 * Observable settings for the game-over scene: background color and music, enter and exit
 * transitions, the menu interface ID, and flags for resetting game data and skipping the scene.
 * Every setter writes through UpdateProperty.
 */
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Transitions.Scene;

namespace BELTEZA.Game.RPGCore.Models.Database.System.Scenes
{
    public class SceneGameOverDatabase : Observable
    {
        #region Properties

        /// <summary>
        /// Black until changed.
        /// </summary>
        private Color backgroundColor = Color.Black;
        public Color BackgroundColor
        {
            get => this.backgroundColor;
            set => UpdateProperty(ref this.backgroundColor, value);
        }

        /// <summary>
        /// Starts null, unlike the battle scene's music fields, so code reading it has to allow for
        /// no music object.
        /// </summary>
        private Music backgroundMusic;
        public Music BackgroundMusic
        {
            get => this.backgroundMusic;
            set => UpdateProperty(ref this.backgroundMusic, value);
        }

        private BaseSceneTransition enterTransition = new FadeInSceneTransition();
        public BaseSceneTransition EnterTransition
        {
            get => this.enterTransition;
            set => UpdateProperty(ref this.enterTransition, value);
        }

        private BaseSceneTransition exitTransition = new FadeOutSceneTransition();
        public BaseSceneTransition ExitTransition
        {
            get => this.exitTransition;
            set => UpdateProperty(ref this.exitTransition, value);
        }

        /// <summary>
        /// Guid.Empty until assigned.
        /// </summary>
        private Guid menuUserInterfaceID;
        public Guid MenuUserInterfaceID
        {
            get => this.menuUserInterfaceID;
            set => UpdateProperty(ref this.menuUserInterfaceID, value);
        }

        /// <summary>
        /// Both flags start false.
        /// </summary>
        private bool resetGameData;
        public bool ResetGameData
        {
            get => this.resetGameData;
            set => UpdateProperty(ref this.resetGameData, value);
        }

        private bool skipScene;
        public bool SkipScene
        {
            get => this.skipScene;
            set => UpdateProperty(ref this.skipScene, value);
        }

        #endregion Properties
    }
}

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// A scene that shows a background colour, plays its music and offers one menu, as the title
    /// and game over scenes do.
    /// </summary>
    public abstract class SceneMenu : BaseScene
    {
        #region Properties

        public override Camera Camera { get; } = new Camera();

        protected abstract Color BackgroundColor { get; }

        protected abstract Music BackgroundMusic { get; }

        protected virtual Guid LoadingScreenID => Guid.Empty;

        protected abstract Guid MenuUserInterfaceID { get; }

        #endregion

        #region Methods

        public override IUserInterface GenerateLoadingScreen() => GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(LoadingScreenID).GenerateInstance();

        public override void Initialize()
        {
            base.Initialize();
            IsLoaded = true;
        }

        /// <summary>
        /// Renders the background and the user interfaces.
        /// </summary>
        public override void Render()
        {
            GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);
            GameAgent.Graphics.Begin();
            GameAgent.Graphics.Clear(BackgroundColor);
            UserInterfaceController.Render();
            TransitionEffect?.Render();
            GameAgent.Graphics.End();
        }

        /// <summary>
        /// Plays the music and opens the menu; a scene resumed with its menu still open keeps it.
        /// </summary>
        public override void Start()
        {
            base.Start();
            PlayBackgroundMusic(BackgroundMusic);

            var menu = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(MenuUserInterfaceID).GenerateInstance();

            if (menu != null && UserInterfaceController.RegisteredUserInterfaces.Count == 0)
            {
                UserInterfaceController.Register(menu);
            }
        }

        #endregion
    }
}

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Models.Transitions;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// The game over scene, set up from the database's game over settings.
    /// </summary>
    public class SceneGameOver : SceneMenu, ISceneGameOver
    {
        public override ITransition EnterTransition => RPGAgent.Database.System.SceneGameOver.EnterTransition;

        public override ITransition ExitTransition => RPGAgent.Database.System.SceneGameOver.ExitTransition;

        protected override Color BackgroundColor => RPGAgent.Database.System.SceneGameOver.BackgroundColor;

        protected override Music BackgroundMusic => RPGAgent.Database.System.SceneGameOver.BackgroundMusic;

        protected override Guid MenuUserInterfaceID => RPGAgent.Database.System.SceneGameOver.MenuUserInterfaceID;

        /// <summary>
        /// Resets the game data when the settings say so, then opens the menu.
        /// </summary>
        public override void Start()
        {
            if (RPGAgent.Database.System.SceneGameOver.ResetGameData)
            {
                RPGAgent.Party.ResetData();
            }

            base.Start();
        }
    }
}

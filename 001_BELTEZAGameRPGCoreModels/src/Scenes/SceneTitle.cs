/*
 * Reads every transition, the background colour and music, the loading screen and the menu
 * interface from the database's title settings on each access. Edits to those settings therefore
 * apply the next time the scene asks for them, and RPGAgent.Database must already be set.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Models.Transitions;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// The title scene, set up from the database's title settings.
    /// </summary>
    public class SceneTitle : SceneMenu, ISceneTitle
    {
        /// <summary>
        /// Nothing is cached here: each property goes back to RPGAgent.Database.System.SceneTitle
        /// whenever it is read.
        /// </summary>
        public override ITransition EnterTransition => RPGAgent.Database.System.SceneTitle.EnterTransition;

        public override ITransition ExitTransition => RPGAgent.Database.System.SceneTitle.ExitTransition;

        protected override Color BackgroundColor => RPGAgent.Database.System.SceneTitle.BackgroundColor;

        protected override Music BackgroundMusic => RPGAgent.Database.System.SceneTitle.BackgroundMusic;

        protected override Guid LoadingScreenID => RPGAgent.Database.System.SceneTitle.LoadingScreenID;

        protected override Guid MenuUserInterfaceID => RPGAgent.Database.System.SceneTitle.MenuUserInterfaceID;
    }
}

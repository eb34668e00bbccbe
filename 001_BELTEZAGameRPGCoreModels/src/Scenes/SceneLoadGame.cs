using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Scenes;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// Loads a saved game and hands over to the map scene at the party's saved place.
    /// </summary>
    public class SceneLoadGame : BaseScene, ISceneLoadGame
    {
        public override Camera Camera => RPGAgent.Party.Camera;

        public override void Initialize()
        {
            base.Initialize();
            IsLoaded = true;
        }

        /// <summary>
        /// Loads the state and its core data, then goes on to the map at the party's map and
        /// position.
        /// </summary>
        public void UseState(RPGSaveState state)
        {
            state.Load();
            state.LoadCore();

            var sceneMap = GameAgent.Composer.CreateNew<ISceneMap>();
            GameAgent.SceneEngine.Push(sceneMap);
            sceneMap.Transfer(RPGAgent.Party.MapID, RPGAgent.Party.MapPosition);
        }
    }
}

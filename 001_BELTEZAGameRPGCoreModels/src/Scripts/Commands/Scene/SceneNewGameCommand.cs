/*
 * Starts a new game by first bringing the scene stack back to the ISceneTitle scene and then
 * pushing a scene obtained from Composer for ISceneNewGame, run through the base class's optional
 * exit transition.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene
{
    #region Usings

    using BELTEZA.Game.Shared.Agents;

    using Newtonsoft.Json;


    using static BELTEZA.Game.Shared.Agents.GameAgent;

    #endregion Usings

    [BELTEZA.Game.Shared.Attributes.JsonTypeRegistry(typeof(SceneNewGameCommand), typeof(BELTEZA.Game.Shared.Models.Scripts.Command))]
    public class SceneNewGameCommand : SceneCommand, BELTEZA.Game.Shared.Models.Scripts.Commands.ISystemCommand
    {
        #region Constructors

        public SceneNewGameCommand()
        {
            this.UpdateAction = () =>
            {
                // Runs before the push, so the new-game scene ends up on top of the title scene
                // rather than on top of whatever was showing.
                SceneEngine.PopOrResetToScene<Models.Scenes.ISceneTitle>();
                // A scene is requested from Composer.CreateNew each time the action runs.
                SceneEngine.Push(Composer.CreateNew<Scenes.ISceneNewGame>());
            };
        }

        #endregion Constructors

        #region Command Interface

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/New Game";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "New Game";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SceneNewGameOrder;

        #endregion Command Interface
    }
}

/*
 * Sends play to the game-over scene by passing the ISceneGameOver type to
 * SceneEngine.PopOrResetToScene, with the base class running that call either immediately or once
 * the exit transition completes.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene
{
    #region Usings

    using Newtonsoft.Json;


    using static BELTEZA.Game.Shared.Agents.GameAgent;

    #endregion Usings

    [BELTEZA.Game.Shared.Attributes.JsonTypeRegistry(typeof(SceneGameOverCommand), typeof(BELTEZA.Game.Shared.Models.Scripts.Command))]
    public class SceneGameOverCommand : SceneCommand, BELTEZA.Game.Shared.Models.Scripts.Commands.ISystemCommand
    {
        #region Constructors

        public SceneGameOverCommand()
        {
            // Only the target type is given here; how the scene stack changes is left to
            // PopOrResetToScene.
            this.UpdateAction = () => SceneEngine.PopOrResetToScene<Models.Scenes.ISceneGameOver>();
        }

        #endregion Constructors

        #region Command Interface

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Game Over";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Game Over";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SceneGameOverOrder;

        #endregion Command Interface
    }
}

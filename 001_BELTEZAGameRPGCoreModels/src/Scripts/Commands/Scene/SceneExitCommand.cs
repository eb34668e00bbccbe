/*
 * Ends the game: the command's UpdateAction pops scenes until SceneEngine.Current is null, then
 * calls SceneEngine.Exit, and the base class decides whether this waits for an exit transition.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene
{
    #region Usings

    using static BELTEZA.Game.Shared.Agents.GameAgent;
    using Newtonsoft.Json;

    #endregion Usings

    [BELTEZA.Game.Shared.Attributes.JsonTypeRegistry(typeof(SceneExitCommand), typeof(BELTEZA.Game.Shared.Models.Scripts.Command))]
    public class SceneExitCommand : SceneCommand, BELTEZA.Game.Shared.Models.Scripts.Commands.ISystemCommand
    {
        #region Constructors

        public SceneExitCommand()
        {
            this.UpdateAction = () =>
            {
                // Loops on Current rather than on a count so every scene is removed; with no scene
                // the loop is skipped and Exit still runs.
                while (SceneEngine.Current != null)
                {
                    SceneEngine.Pop();
                }

                SceneEngine.Exit();
            };
        }

        #endregion Constructors

        #region Command Interface

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Exit";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Exit";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SceneExitOrder;

        #endregion Command Interface
    }
}

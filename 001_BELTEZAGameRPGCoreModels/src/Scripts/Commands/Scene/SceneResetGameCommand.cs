/*
 * Restarts the game: its UpdateAction clears SceneEngine and then calls Start on each core in
 * Composer.Cores, after the base class's optional exit transition.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene
{
    #region Usings

    using BELTEZA.Game.Shared.Core;

    using Newtonsoft.Json;


    using static BELTEZA.Game.Shared.Agents.GameAgent;

    #endregion Usings

    [BELTEZA.Game.Shared.Attributes.JsonTypeRegistry(typeof(SceneResetGameCommand), typeof(BELTEZA.Game.Shared.Models.Scripts.Command))]
    public class SceneResetGameCommand : SceneCommand, BELTEZA.Game.Shared.Models.Scripts.Commands.ISystemCommand
    {
        #region Constructors

        public SceneResetGameCommand()
        {
            this.UpdateAction = () =>
            {
                // Cleared before the cores start, so scenes a core pushes during Start are not
                // removed by this clear.
                SceneEngine.Clear();

                // Cores start one at a time in the order Composer.Cores enumerates them; an
                // exception from one stops the rest.
                foreach (ICore core in Composer.Cores)
                {
                    core.Start();
                }
            };
        }

        #endregion Constructors

        #region Command Interface

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Reset Game";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Reset Game";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SceneResetGameOrder;

        #endregion Command Interface
    }
}

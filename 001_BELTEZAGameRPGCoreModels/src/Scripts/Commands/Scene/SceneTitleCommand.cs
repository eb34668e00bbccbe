/*
 * Script command shown as "Title" whose only behaviour is set up in its constructor, where
 * UpdateAction is given a call to the scene engine's PopOrResetToScene for ISceneTitle.
 */
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene
{
    [JsonTypeRegistry(typeof(SceneTitleCommand), typeof(Command))]
    public class SceneTitleCommand : SceneCommand, ISystemCommand
    {
        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Title";

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Title";

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SceneTitleOrder;

        /// <summary>
        /// Creates a new instance of the <see cref="SceneTitleCommand"/> class.
        /// </summary>
        public SceneTitleCommand() : base()
        {
            // The lambda is only stored here; GameAgent.SceneEngine is read when the delegate is
            // invoked, not when the command is constructed.
            UpdateAction = () => GameAgent.SceneEngine.PopOrResetToScene<ISceneTitle>();
        }
    }
}

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle
{
    /// <summary>
    /// Defines the complete programmatic instructions which signal the game engine to terminate the 
    /// currently active battle scene.
    /// </summary>
    [JsonTypeRegistry(typeof(EndBattleCommand), typeof(Command))]
    public class EndBattleCommand : BattleCommand, ISystemCommand
    {
        #region Fields

        /// <summary>
        /// Backing field for ReturnToPriorScene. It starts as false, so a newly created command
        /// ends the battle without returning to the prior scene.
        /// </summary>
        private bool returnToPriorScene;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the prior scene is returned to when the battle scene ends.
        /// </summary>
        public bool ReturnToPriorScene
        {
            get => returnToPriorScene;
            set => UpdateProperty(ref returnToPriorScene, value);
        }

        #region Serialization Ignored

        /// <summary>
        /// Gets the path to the help topic for the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/End Battle";

        /// <summary>
        /// Gets the plain-text name of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "End Battle";

        /// <summary>
        /// Gets a value indicating the relative order of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => EndBattleCommandOrder;

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Parameter passed related to the execution of the command.</param>
        public override void Execute(object parameter)
        {
            // The parameter is ignored, so this command behaves the same whatever data source runs
            // it. The flag is read at execution time, not when the command is created.
            RPGAgent.BattleManager.EndBattleScene(ReturnToPriorScene);
        }

        #endregion
    }
}

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Agents;
using Newtonsoft.Json.Linq;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle
{
    /// <summary>
    /// Defines the complete programmatic instructions which signal the game engine to start a new battle scene using the specified parameters.
    /// </summary>
    [JsonTypeRegistry(typeof(StartBattleCommand), typeof(Command))]
    public class StartBattleCommand : BattleCommand, ISystemCommand
    {
        #region Fields

        private VariableOrValue battleBackdropIndex = 0;
        private VariableOrValue enemyFormationIndex = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the OrderIndex of the <see cref="BattleBackdrop" /> record to use as the visual background for the battle scene. If no record exists at the index, the first record is used.
        /// </summary>
        public VariableOrValue BattleBackdropIndex
        {
            get => battleBackdropIndex;
            set => UpdateProperty(ref battleBackdropIndex, value);
        }

        /// <summary>
        /// Gets or sets the OrderIndex of the <see cref="EnemyFormation" /> definition used to generate the enemy combatants in the scene. If no record exists at the index, no battle is started.
        /// </summary>
        public VariableOrValue EnemyFormationIndex
        {
            get => enemyFormationIndex;
            set => UpdateProperty(ref enemyFormationIndex, value);
        }

        #region Serialization Ignored

        /// <summary>
        /// Gets the path to the help topic for the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Start Battle";

        /// <summary>
        /// Gets the plain-text name of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Start Battle";

        /// <summary>
        /// Gets a value indicating the relative order of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => StartBattleCommandOrder;

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Parameter passed related to the execution of the command.</param>
        public override void Execute(object? parameter)
        {
            // Local variables are used only when the parameter is a local data source; otherwise
            // null is passed for them.
            var index = BattleBackdropIndex.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
            // An index with no record falls back to the first backdrop. For example, index 7 with
            // three backdrops uses the first. The command does nothing only when no backdrops
            // exist.
            var backdrop = RPGAgent.Database.BattleBackdrops.GetValueAtIndexOrDefault(index) ?? RPGAgent.Database.BattleBackdrops.Items.OptimizedFirstOrDefault();

            if (backdrop is not null)
            {
                // The index variable is reused for the formation, which is evaluated only after a
                // backdrop has been found.
                index = EnemyFormationIndex.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
                // There is no fallback for formations, so a missing record means no battle starts.
                var foundFormation = RPGAgent.Database.EnemyFormations.GetValueAtIndexOrDefault(index);
                if (foundFormation is not null)
                {
                    // With a map scene present, the battle starts through the map. Otherwise a
                    // battle scene starts directly with the party's active members. Both paths use
                    // the same system victory, defeat and escape scripts.
                    if (GameAgent.SceneEngine.Find<ISceneMap>() is ISceneMap map)
                    {
                        map.StartBattle(foundFormation, backdrop, RPGAgent.Database.System.SceneBattle.VictoryScript, RPGAgent.Database.System.SceneBattle.DefeatScript, RPGAgent.Database.System.SceneBattle.EscapeScript);
                    }
                    else
                    {
                        ISceneBattle.Start(RPGAgent.Party.ActiveMembers, foundFormation, backdrop, RPGAgent.Database.System.SceneBattle.VictoryScript, RPGAgent.Database.System.SceneBattle.DefeatScript, RPGAgent.Database.System.SceneBattle.EscapeScript);
                    }
                }
            }
        }

        #endregion
    }
}

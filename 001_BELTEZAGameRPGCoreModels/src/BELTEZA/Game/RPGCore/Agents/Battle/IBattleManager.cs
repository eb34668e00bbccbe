using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Describes a battle manager.
/// </summary>
public partial interface IBattleManager : IScriptHandler, ICoreInterface
{
    /// <summary>
    /// Gets the active battler performing an action.
    /// </summary>
    IBattler ActingBattler { get; }

    /// <summary>
    /// Gets the battlers who may be acting right now.
    /// </summary>
    IEnumerable<IBattler> ActiveBattlers { get; }

    /// <summary>
    /// Gets the background.
    /// </summary>
    BattleBackdrop BattleBackdrop { get; }

    /// <summary>
    /// Gets the battler within the battle.
    /// </summary>
    IReadOnlyList<IBattler> Battlers { get; }

    /// <summary>
    /// Gets the battle summary.
    /// </summary>
    IBattleSummary BattleSummary { get; }

    /// <summary>
    /// Gets the conditions upon which the party fleeing/defeat occurs.
    /// </summary>
    BattleConditionCollection DefeatConditions { get; }

    /// <summary>
    /// Gets the script to execute when the party flees/is defeated.
    /// </summary>
    Script DefeatScript { get; }

    /// <summary>
    /// Gets the enemy battlers.
    /// </summary>
    IReadOnlyList<IBattler> Enemies { get; }

    /// <summary>
    /// Gets the enemy formation.
    /// </summary>
    EnemyFormation EnemyFormation { get; }

    /// <summary>
    /// Gets the escape script.
    /// </summary>
    Script EscapeScript { get; }

    /// <summary>
    /// Gets or sets the focal point of the battle.
    /// </summary>
    Vector3D FocalPoint { get; set; }

    /// <summary>
    /// Gets the hero battlers.
    /// </summary>
    IReadOnlyList<IBattler> Heroes { get; }

    /// <summary>
    /// Gets or sets whether the party can flee the battle.
    /// </summary>
    bool IsEscapable { get; set; }

    /// <summary>
    /// Gets whether the battle is paused.
    /// </summary>
    bool IsPaused { get; }

    /// <summary>
    /// Gets whether to battle is paused due to animation.
    /// </summary>
    bool IsPausedForAnimation { get; }

    /// <summary>
    /// Gets whether to battle is paused due to interaction with the user.
    /// </summary>
    bool IsPausedForInput { get; }

    /// <summary>
    /// Gets whether to battle is paused due to script interaation.
    /// </summary>
    bool IsPausedForScript { get; }

    /// <summary>
    /// Gets a value indication whether the battle is running.
    /// </summary>
    bool IsRunning { get; }

    /// <summary>
    /// Gets the current battle phase.
    /// </summary>
    BattlePhase Phase { get; }

    /// <summary>
    /// Gets the round count.
    /// </summary>
    int Rounds { get; }

    /// <summary>
    /// Gets the scheduling battler.
    /// </summary>
    IBattler SchedulingBattler { get; }

    /// <summary>
    /// Gets the scheduling battler's commands.
    /// </summary>
    IReadOnlyList<IBattleCommand> SchedulingBattlerCommands { get; }

    /// <summary>
    /// Gets the number of turns taken in the battle.
    /// </summary>
    int Turns { get; }

    /// <summary>
    /// Gets or sets the time multiplier.
    /// </summary>
    float UpdateTimeScalar { get; set; }

    /// <summary>
    /// Gets the conditions within the battle causing the party to win.
    /// </summary>
    BattleConditionCollection VictoryConditions { get; }

    /// <summary>
    /// Gets the script to execute when the party wins.
    /// </summary>
    Script VictoryScript { get; }

    /// <summary>
    /// Adds an enemy battler to the battle.
    /// </summary>
    /// <param name="enemyIndex">The enemy index to reference.</param>
    /// <param name="rank">The rank to which the enemy should be added.</param>
    /// <param name="slot">The slot within the battle area in which to place the battler.</param>
    /// <returns>The battler.</returns>
    IBattler AddEnemyBattler(int enemyIndex, int rank, int? slot = null);

    /// <summary>
    /// Adds a hero battler to the battle.
    /// </summary>
    /// <param name="hero">The hero to add.</param>
    /// <param name="slot">The slot within the battle area in which to place the battler.</param>
    /// <returns>The battler.</returns>
    IBattler AddHeroBattler(IHero hero, int? slot = null);

    /// <summary>
    /// Ends the battle without victory (no script execution).
    /// </summary>
    void End();

    /// <summary>
    /// Ends the battle scene.
    /// </summary>
    /// <param name="returnToPriorScene">A value indicating whether to return to the prior scene.</param>
    void EndBattleScene(bool returnToPriorScene);

    /// <summary>
    /// Initializes the battle variables.
    /// </summary>
    void InitializeCounters();

    /// <summary>
    /// Plays the battle theme song ~ first from the enemy formation, then the battle backdrop, then the configuration.
    /// </summary>
    void PlayBattleTheme();

    /// <summary>
    /// Plays the victory song.
    /// </summary>
    void PlayVictoryTheme();

    /// <summary>
    /// Refreshes the battle commands menu.
    /// </summary>
    void RefreshBattleCommandsMenu();

    /// <summary>
    /// Refreshes the scheduling battler commands.
    /// </summary>
    void RefreshSchedulingBattlerCommands();

    /// <summary>
    /// Removes a battler from the battle.
    /// </summary>
    /// <param name="battler">The battler to remove.</param>
    void RemoveBattler(IBattler battler);

    /// <summary>
    /// Schedules battle actions.
    /// </summary>
    /// <param name="actions">The action.</param>
    void ScheduleBattleActions(IBattleAction[] actions);

    /// <summary>
    /// Schedules an action for an enemy battler.
    /// </summary>
    /// <param name="battler">The battler.</param>
    /// <returns><c>true</c> if successful; otherwise <c>false</c>.</returns>
    bool ScheduleBattleActionForEnemy(IBattler battler);

    /// <summary>
    /// Schedules an action for a hero battler.
    /// </summary>
    /// <param name="battler">The battler.</param>
    /// <returns><c>true</c> if successful; otherwise <c>false</c>.</returns>
    bool ScheduleBattleActionForHero(IBattler battler);

    /// <summary>
    /// Selects the targets matching the use scope.
    /// </summary>
    /// <param name="useScope">The use scope.</param>
    /// <param name="battler">The user battler.</param>
    /// <returns>The selected targets.</returns>
    IBattler[] SelectTargets(UseScope useScope, IBattler battler);

    /// <summary>
    /// Sets the enemy battlers.
    /// </summary>
    /// <param name="formation">The formation.</param>
    void SetEnemyBattlers(EnemyFormation formation);

    /// <summary>
    /// Sets the hero battlers.
    /// </summary>
    /// <param name="heroes">The host battlers.</param>
    void SetHeroBattlers(IEnumerable<IHero> heroes);

    /// <summary>
    /// Starts the battle.
    /// </summary>
    /// <param name="heroes">The host battlers.</param>
    /// <param name="formation">The formation.</param>
    /// <param name="backdrop">The backdrop.</param>
    /// <param name="victoryScript">The victory script.</param>
    /// <param name="defeatScript">The defeat script.</param>
    /// <param name="escapeScript">The escape script.</param>
    void Start(
        IEnumerable<IHero> heroes,
        EnemyFormation formation,
        BattleBackdrop backdrop,
        Script victoryScript,
        Script defeatScript,
        Script escapeScript);

    /// <summary>
    /// Updates battle variables.
    /// </summary>
    /// <param name="interval">The interval.</param>
    /// <param name="total">The total time.</param>
    void Update(TimeSpan interval, TimeSpan total);

    /// <summary>
    /// Declares a victory.
    /// </summary>
    void Victory();
}

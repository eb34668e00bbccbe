using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Database.System.Scenes;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Runs a battle as the battle scene settings say. After an introduction (the start script and the
/// camera setup time) the active phase gives the battlers their turns: in the counter-based mode a
/// battler's counter rises by the increment formula and the battler schedules an action when the
/// counter reaches the target, then acts when it reaches it again after the action's warm-up; in the
/// turn-based mode the battler with the highest order value acts next and its value then drops by
/// the reduction formula (with rounds, each battler acts once a round and the order values are drawn
/// anew). Heroes choose their actions in the battle commands menu, enemies through their battle
/// programs. One battler acts at a time: its action sequence plays and the action's results are then
/// applied. Battlers carrying a status effect that removes them leave the fight; the victory and
/// defeat conditions, or a side with no one left, end it.
/// </summary>
public class BattleManager : IBattleManager
{
    #region Fields

    private readonly List<IBattler> actedThisRound = [];
    private readonly List<IBattler> battlers = [];
    private readonly List<IBattler> enemies = [];
    private readonly List<IBattler> heroes = [];
    private readonly BattleScriptHandler scriptHandler;
    private readonly List<IBattleCommand> schedulingBattlerCommands = [];
    private IBattleAction actingAction;
    private IMenuInstance commandsMenu;
    private TimeSpan introductionElapsed;
    private bool isActionFinished;
    private Music priorMusic;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates the manager with the script handler that runs the battle's scripts.
    /// </summary>
    public BattleManager()
    {
        scriptHandler = new BattleScriptHandler(this, this);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the battler whose action is being performed.
    /// </summary>
    public IBattler ActingBattler { get; private set; }

    /// <summary>
    /// Gets the battlers still in the fight.
    /// </summary>
    public IEnumerable<IBattler> ActiveBattlers => battlers.Where(battler => battler.IsActive);

    /// <summary>
    /// Gets the backdrop the battle was started with.
    /// </summary>
    public BattleBackdrop BattleBackdrop { get; private set; }

    /// <summary>
    /// Gets the heroes and enemies in the battle, in the order they were added.
    /// </summary>
    public IReadOnlyList<IBattler> Battlers => battlers;

    /// <summary>
    /// Gets the summary of the battle: the rewards obtained and the heroes' changes.
    /// </summary>
    public IBattleSummary BattleSummary { get; } = new BattleSummary();

    /// <summary>
    /// Gets the defeat conditions: the formation's when it has any, otherwise the settings'.
    /// </summary>
    public BattleConditionCollection DefeatConditions => EnemyFormation?.DefeatConditions?.Conditions?.Count > 0 ? EnemyFormation.DefeatConditions : Settings.DefeatConditions;

    /// <summary>
    /// Gets the script run when the party is defeated.
    /// </summary>
    public Script DefeatScript { get; private set; }

    /// <summary>
    /// Gets the enemy battlers.
    /// </summary>
    public IReadOnlyList<IBattler> Enemies => enemies;

    /// <summary>
    /// Gets the formation the battle was started with.
    /// </summary>
    public EnemyFormation EnemyFormation { get; private set; }

    /// <summary>
    /// Gets the script run when the party escapes.
    /// </summary>
    public Script EscapeScript { get; private set; }

    /// <summary>
    /// Gets or sets the point of the map the battle looks at.
    /// </summary>
    public Vector3D FocalPoint { get; set; }

    /// <summary>
    /// Gets the hero battlers.
    /// </summary>
    public IReadOnlyList<IBattler> Heroes => heroes;

    /// <summary>
    /// Gets or sets whether an escape action can succeed.
    /// </summary>
    public bool IsEscapable { get; set; }

    /// <summary>
    /// Gets whether the counters stand still.
    /// </summary>
    public bool IsPaused => IsPausedForAnimation || IsPausedForInput || IsPausedForScript;

    /// <summary>
    /// Gets whether a battler is acting and the battle waits for it: always in the turn-based mode,
    /// as the pause-during-animation switch says in the counter-based mode.
    /// </summary>
    public bool IsPausedForAnimation => ActingBattler != null && (Settings.IsTurnBasedBattle || IsSwitchOn(Settings.CounterBasedBattlePauseDuringAnimation));

    /// <summary>
    /// Gets whether a hero is choosing a command and the battle waits for it: always in the
    /// turn-based mode, as the pause-during-input switch says in the counter-based mode.
    /// </summary>
    public bool IsPausedForInput => SchedulingBattler != null && (Settings.IsTurnBasedBattle || IsSwitchOn(Settings.CounterBasedBattlePauseDuringInput));

    /// <summary>
    /// Gets whether a battle script runs.
    /// </summary>
    public bool IsPausedForScript => scriptHandler.IsRunning;

    /// <summary>
    /// Gets whether the battle is in progress: from its start until it is won, lost, escaped or
    /// ended.
    /// </summary>
    public bool IsRunning { get; private set; }

    /// <inheritdoc />
    public bool IsSealed => false;

    /// <summary>
    /// Gets the battle phase.
    /// </summary>
    public BattlePhase Phase { get; private set; }

    /// <summary>
    /// Gets the number of rounds completed (turn-based battles with rounds).
    /// </summary>
    public int Rounds { get; private set; }

    /// <summary>
    /// Gets the hero whose battle commands menu is open.
    /// </summary>
    public IBattler SchedulingBattler { get; private set; }

    /// <summary>
    /// Gets the commands available to the scheduling battler.
    /// </summary>
    public IReadOnlyList<IBattleCommand> SchedulingBattlerCommands => schedulingBattlerCommands;

    /// <summary>
    /// Gets the handler that runs the battle's scripts.
    /// </summary>
    public ScriptHandler ScriptHandler => scriptHandler;

    /// <summary>
    /// Gets the number of actions performed.
    /// </summary>
    public int Turns { get; private set; }

    /// <summary>
    /// Gets or sets the battle speed: the multiplier of the time that passes in the battle.
    /// </summary>
    public float UpdateTimeScalar { get; set; } = 1f;

    /// <summary>
    /// Gets the victory conditions: the formation's when it has any, otherwise the settings'.
    /// </summary>
    public BattleConditionCollection VictoryConditions => EnemyFormation?.VictoryConditions?.Conditions?.Count > 0 ? EnemyFormation.VictoryConditions : Settings.VictoryConditions;

    /// <summary>
    /// Gets the script run when the party wins.
    /// </summary>
    public Script VictoryScript { get; private set; }

    private static SceneBattleDatabase Settings => RPGAgent.Database.System.SceneBattle;

    #endregion

    #region Methods

    /// <summary>
    /// Adds a battler for the enemy at the index of the enemy database, at the rank, in the slot
    /// (or the first free one), placed where the formation (or else the backdrop) puts that slot.
    /// </summary>
    public IBattler AddEnemyBattler(int enemyIndex, int rank, int? slot = null)
    {
        var enemy = RPGAgent.Database.Enemies.GetValueAtIndexOrDefault(enemyIndex);
        if (enemy == null)
        {
            return null;
        }

        var battler = GameAgent.Composer.CreateNew<IBattler>();
        battler.IsIgnored = Settings.IsUserInterfaceBased;
        battler.Initialize(enemy, rank);
        battler.Slot = slot ?? GetFreeSlot(enemies);
        var item = EnemyFormation?.Enemies.GetValueAtIndexOrDefault(battler.Slot);
        Place(battler, item != null ? new Vector3D(item.X, item.Y, item.Z) : BattleBackdrop?.EnemyPositions.GetValueAtIndexOrDefault(battler.Slot) ?? default);
        enemies.Add(battler);
        AddBattler(battler);
        return battler;
    }

    /// <summary>
    /// Adds a battler for the hero, in the slot (or the first free one), at the backdrop's hero
    /// position for that slot.
    /// </summary>
    public IBattler AddHeroBattler(IHero hero, int? slot = null)
    {
        var battler = GameAgent.Composer.CreateNew<IBattler>();
        battler.IsIgnored = Settings.IsUserInterfaceBased;
        battler.Initialize(hero);
        battler.Slot = slot ?? GetFreeSlot(heroes);
        Place(battler, BattleBackdrop?.HeroPositions.GetValueAtIndexOrDefault(battler.Slot) ?? default);
        heroes.Add(battler);
        AddBattler(battler);
        return battler;
    }

    /// <summary>
    /// Stops the battle without running a script: the menu closes, the heroes lose the status
    /// effects that end with the battle, and the battlers are disposed and cleared.
    /// </summary>
    public void End()
    {
        CloseCommandsMenu();
        ActingBattler = null;
        actingAction = null;
        foreach (var battler in battlers)
        {
            if (battler.IsHero)
            {
                foreach (var statusEffect in battler.Statistics.StatusEffects.Where(effect => effect.RemoveAfterBattle).ToList())
                {
                    RPGAgent.StatusEffectManager.Remove(battler.Statistics, statusEffect);
                }
            }

            (battler as Actor)?.Dispose();
        }

        battlers.Clear();
        heroes.Clear();
        enemies.Clear();
        actedThisRound.Clear();
        IsRunning = false;
    }

    /// <summary>
    /// Ends the battle and, when asked, leaves the battle scene for the scene under it, whose
    /// music (remembered when the settings say so) plays again.
    /// </summary>
    public void EndBattleScene(bool returnToPriorScene)
    {
        scriptHandler.ContinueWith = null;
        End();
        if (!returnToPriorScene)
        {
            return;
        }

        if (GameAgent.SceneEngine.Current is ISceneBattle)
        {
            GameAgent.SceneEngine.Pop();
        }

        if (priorMusic != null)
        {
            priorMusic.FadeIn = Settings.ReturnMusicFadeIn;
            PlayMusic(priorMusic);
            priorMusic = null;
        }
    }

    /// <summary>
    /// Sets the rounds and turns back to zero and gives every battler its starting counter.
    /// </summary>
    public void InitializeCounters()
    {
        Rounds = 0;
        Turns = 0;
        actedThisRound.Clear();
        battlers.ForEach(InitializeCounter);
    }

    /// <summary>
    /// Plays the formation's music when it has its own, otherwise the battle music of the settings.
    /// </summary>
    public void PlayBattleTheme() => PlayMusic(EnemyFormation?.UseCustomMusic == true ? EnemyFormation.Music : Settings.Music);

    /// <summary>
    /// Plays the victory music of the settings.
    /// </summary>
    public void PlayVictoryTheme() => PlayMusic(Settings.VictoryMusic);

    /// <summary>
    /// Refreshes the open battle commands menu.
    /// </summary>
    public void RefreshBattleCommandsMenu() => commandsMenu?.Refresh();

    /// <summary>
    /// Gathers the scheduling battler's available commands again, into the same list the menu shows.
    /// </summary>
    public void RefreshSchedulingBattlerCommands()
    {
        schedulingBattlerCommands.Clear();
        if (SchedulingBattler != null)
        {
            schedulingBattlerCommands.AddRange(SchedulingBattler.GetAvailableBattleCommands());
        }
    }

    /// <summary>
    /// Takes the battler out of the battle and disposes it; its menu closes if it was choosing.
    /// </summary>
    public void RemoveBattler(IBattler battler)
    {
        battlers.Remove(battler);
        heroes.Remove(battler);
        enemies.Remove(battler);
        actedThisRound.Remove(battler);
        if (SchedulingBattler == battler)
        {
            CloseCommandsMenu();
        }

        (battler as Actor)?.Dispose();
    }

    /// <summary>
    /// Opens the battle commands menu the settings name for the hero, with the hero's available
    /// commands as its context. Returns false when there is no such menu or no battle scene.
    /// </summary>
    public bool ScheduleBattleActionForHero(IBattler battler)
    {
        var userInterface = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(Settings.BattleCommandsUserInterfaceID);
        var scene = GameAgent.SceneEngine.Find<ISceneBattle>();
        if (userInterface == null || scene == null)
        {
            return false;
        }

        CloseCommandsMenu();
        SchedulingBattler = battler;
        RefreshSchedulingBattlerCommands();
        commandsMenu = GameAgent.Composer.CreateNew<IMenuInstance>();
        commandsMenu.Load(userInterface, schedulingBattlerCommands);
        scene.UserInterfaceController.Register(commandsMenu);
        return true;
    }

    /// <summary>
    /// Schedules the actions the enemy's battle programs give.
    /// </summary>
    public bool ScheduleBattleActionForEnemy(IBattler battler)
    {
        var actions = battler.Enemy?.BattleProgramming.GetBattleActions(battler);
        if (actions == null || actions.Length == 0)
        {
            return false;
        }

        ScheduleBattleActions(actions);
        return true;
    }

    /// <summary>
    /// Queues the actions on their users. Each action takes its messages, formulas, effects and
    /// timing from its skill or item; in the counter-based mode its warm-up is taken off the user's
    /// counter, and its activation sequence plays while it waits.
    /// </summary>
    public void ScheduleBattleActions(IBattleAction[] actions)
    {
        foreach (var action in actions)
        {
            var (skill, item, _, _) = Resolve(action);
            action.User.ScheduledBattleActions.Add(action);
            if (Settings.IsCounterBasedBattle)
            {
                action.User.Counter -= action.WarmUp;
            }

            action.ActiveSequence = GetActionSequence(action, skill, item)?.GetActivationInstance(action);
            if (action.ActiveSequence != null)
            {
                action.User.ActiveSequence = action.ActiveSequence;
            }
        }
    }

    /// <summary>
    /// Picks targets for the scope as seen from the battler: itself, its side or the other side,
    /// everyone; all of them for a group scope, one at random otherwise.
    /// </summary>
    public IBattler[] SelectTargets(UseScope useScope, IBattler battler)
    {
        var allies = battler.IsHero ? heroes : enemies;
        var foes = battler.IsHero ? enemies : heroes;
        IEnumerable<IBattler> candidates = useScope switch
        {
            UseScope.User => [battler],
            UseScope.Ally or UseScope.RandomAlly or UseScope.Allies => allies,
            UseScope.Enemy or UseScope.RandomEnemy or UseScope.AllEnemies => foes,
            UseScope.Everyone or UseScope.Anyone or UseScope.Random => battlers,
            _ => [],
        };
        var targets = candidates.Where(candidate => candidate.IsActive).ToArray();
        return useScope.IsAll() || targets.Length <= 1 ? targets : [targets[MathAgent.RandomInteger(targets.Length)]];
    }

    /// <summary>
    /// Replaces the enemy battlers with those of the formation, one per formation entry.
    /// </summary>
    public void SetEnemyBattlers(EnemyFormation formation)
    {
        enemies.ToList().ForEach(RemoveBattler);
        EnemyFormation = formation;
        for (int i = 0; i < formation?.Enemies.Count; i++)
        {
            var item = formation.Enemies[i];
            AddEnemyBattler(item.EnemyIndex, item.IsEnemyRankRandom ? MathAgent.RandomInteger(item.EnemyRankRandomMinimum, item.EnemyRankRandomMaximum) : item.EnemyRank, i);
        }
    }

    /// <summary>
    /// Replaces the hero battlers with one for each hero.
    /// </summary>
    public void SetHeroBattlers(IEnumerable<IHero> heroes)
    {
        this.heroes.ToList().ForEach(RemoveBattler);
        foreach (var hero in heroes)
        {
            AddHeroBattler(hero);
        }
    }

    /// <summary>
    /// Starts a battle: the battlers of the heroes and the formation, the summary's starting
    /// values, the counters, and the introduction with the settings' start script. Null scripts
    /// are allowed.
    /// </summary>
    public void Start(IEnumerable<IHero> heroes, EnemyFormation formation, BattleBackdrop backdrop, Script victoryScript, Script defeatScript, Script escapeScript)
    {
        End();
        BattleBackdrop = backdrop;
        VictoryScript = victoryScript;
        DefeatScript = defeatScript;
        EscapeScript = escapeScript;
        IsEscapable = formation?.IsEscapable == true;
        SetHeroBattlers(heroes);
        SetEnemyBattlers(formation);
        BattleSummary.Reset();
        BattleSummary.Initialize();
        InitializeCounters();
        introductionElapsed = TimeSpan.Zero;
        priorMusic = Settings.RememberMusic ? GameAgent.Audio.MusicSnapshot : null;
        Phase = BattlePhase.Introduction;
        IsRunning = true;
        if (Settings.StartScript?.Commands.Count > 0)
        {
            scriptHandler.DeferExecute(Settings.StartScript);
        }
    }

    /// <summary>
    /// Advances the battle by the interval times the battle speed: the battle's script, the
    /// introduction, and in the active phase the acting battler, removals, the end conditions, the
    /// open menu and the turns.
    /// </summary>
    public void Update(TimeSpan interval, TimeSpan total)
    {
        var scaled = interval * UpdateTimeScalar;
        scriptHandler.Update(scaled, total);
        if (!IsRunning)
        {
            return;
        }

        if (Phase == BattlePhase.Introduction)
        {
            introductionElapsed += scaled;
            if (!scriptHandler.IsRunning && introductionElapsed >= Settings.CameraSetupDuration)
            {
                Phase = BattlePhase.Active;
            }

            return;
        }

        if (ActingBattler != null && isActionFinished)
        {
            FinishAction();
        }

        UpdateRemovals();
        if (ActingBattler == null && !scriptHandler.IsRunning && CheckBattleEnd())
        {
            return;
        }

        UpdateSchedulingBattler();
        if (!IsPaused)
        {
            foreach (var battler in ActiveBattlers.ToList())
            {
                battler.Statistics.Update(TraitEffectOccurrence.SecondInBattle, (float)scaled.TotalSeconds);
            }
        }

        if (Settings.IsCounterBasedBattle)
        {
            UpdateCounters(scaled);
        }
        else
        {
            UpdateTurns();
        }
    }

    /// <summary>
    /// Wins the battle: the rewards of the enemies still standing or removed by an effect that
    /// grants rewards go to the party and the summary, the victory music and the heroes' victory
    /// sequences play, and the victory script runs before the battle scene closes.
    /// </summary>
    public void Victory()
    {
        Phase = BattlePhase.Victory;
        IsRunning = false;
        CloseCommandsMenu();
        foreach (var enemy in enemies.Where(enemy => enemy.IsActive || enemy.Statistics.StatusEffects.Any(effect => effect.GrantRewards)))
        {
            foreach (var reward in enemy.Enemy.BattleRewards.Where(reward => reward.Conditions.Evaluate(enemy)))
            {
                reward.Elements.ForEach(element => element.Execute());
            }
        }

        BattleSummary.Calculate();
        PlayVictoryTheme();
        foreach (var hero in heroes.Where(hero => hero.IsActive))
        {
            hero.ActiveSequence = null;
            var index = hero.Hero.CharacterReference?.VictoryActionSequence >= 0 ? hero.Hero.CharacterReference.VictoryActionSequence : Settings.VictoryActionSequence;
            hero.ActingSequence = RPGAgent.Database.ActionSequences.GetValueAtIndexOrDefault(index)?.GetInstance(new BattleAction { User = hero, Targets = [hero] });
        }

        RunClosingScript(VictoryScript);
    }

    /// <summary>
    /// Performs the battler's first scheduled action: a coded action runs at once; an escape
    /// succeeds by the formation's chance; otherwise the targets (retargeted when those on the
    /// other side are gone), the results for them and the user, the item used up and the action
    /// sequence, whose end finishes the action.
    /// </summary>
    private void Act(IBattler battler)
    {
        var action = battler.ScheduledBattleActions[0];
        battler.ScheduledBattleActions.RemoveAt(0);
        battler.ActiveSequence?.Dispose();
        battler.ActiveSequence = null;
        ActingBattler = battler;
        actingAction = action;
        isActionFinished = false;
        battler.Statistics.Update(TraitEffectOccurrence.PreTurn, 1);
        if (action.CodedAction != null)
        {
            action.CodedAction();
            isActionFinished = true;
            return;
        }

        var (skill, item, inventorySlot, statistics) = GetSource(action);
        var results = new List<BattleActionResult>();
        if (action.IsEscape)
        {
            if (IsEscapable && MathAgent.RandomFloat() < EnemyFormation.EscapeChance)
            {
                ActingBattler = null;
                actingAction = null;
                IsRunning = false;
                CloseCommandsMenu();
                RunClosingScript(EscapeScript);
                return;
            }

            results.Add(new MessageBattleActionResult { Target = battler, Message = Format(First(action.FailureMessage, Settings.FailureMessage), battler, battler) });
        }
        else if (skill != null || item != null)
        {
            if (action.IsGlobalScript && GameAgent.Database.Scripts.GetValueAtIndexOrDefault(action.GlobalScript ?? -1) is Script script)
            {
                scriptHandler.Execute(script);
            }

            var targets = (action.Targets ?? []).Where(target => battlers.Contains(target) && (target.IsActive || target.IsHero == battler.IsHero)).ToArray();
            action.Targets = targets.Length == 0 && Settings.IsRetargetingEnabled ? SelectTargets(action.UseScope, battler) : targets;
            results.AddRange(GetResults(action, statistics));
            if (inventorySlot != null)
            {
                RPGAgent.InventoryManager.DecrementSlot(inventorySlot);
            }
        }

        action.Targets ??= [];
        action.Results = results.ToArray();
        action.ActionResult = Settings.ActionResult;
        var sequence = GetActionSequence(action, skill, item)?.GetInstance(action);
        if (sequence == null)
        {
            isActionFinished = true;
            return;
        }

        sequence.Results = results.Select(result => Settings.ActionResult.GetInstance(action, result)).ToList();
        sequence.CompletionAction = () => isActionFinished = true;
        action.ActingSequence = sequence;
        battler.ActingSequence = sequence;
    }

    /// <summary>
    /// Adds the battler to the battle with its starting counter.
    /// </summary>
    private void AddBattler(IBattler battler)
    {
        battlers.Add(battler);
        InitializeCounter(battler);
    }

    /// <summary>
    /// Adds a statistic result for each change and a status effect result for each state row of
    /// the table, all on the target.
    /// </summary>
    private static void AddEffectResults(List<BattleActionResult> results, TraitEffectTable table, IDictionary<string, int> changes, IBattler target)
    {
        results.AddRange(changes.Select(change => new StatisticBattleActionResult { Target = target, FormulaName = change.Key, Value = change.Value }));
        results.AddRange(table.Rows.Where(row => row.IsState).Select(row => new StateBattleActionResult { Target = target, IsAdd = row.IsStateAdd, StatusEffect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(row.TraitIndex) }));
    }

    /// <summary>
    /// Ends the battle when no enemy is left or the victory conditions hold (a victory), or when no
    /// hero is left or the defeat conditions hold (a defeat). A defeat with no defeat script goes
    /// to the game over scene, or back to the prior scene when the map settings disable it.
    /// </summary>
    private bool CheckBattleEnd()
    {
        if (!enemies.Any(enemy => enemy.IsActive) || VictoryConditions.Evaluate())
        {
            Victory();
            return true;
        }

        if (!heroes.Any(hero => hero.IsActive) || DefeatConditions.Evaluate())
        {
            Phase = BattlePhase.Defeat;
            IsRunning = false;
            CloseCommandsMenu();
            if (DefeatScript?.Commands.Count > 0)
            {
                PlayMusic(Settings.DefeatMusic);
                RunClosingScript(DefeatScript);
            }
            else if (!RPGAgent.Database.System.SceneMap.IsBattleDefeatEnabled)
            {
                EndBattleScene(true);
            }
            else
            {
                End();
                GameAgent.SceneEngine.PopOrResetToScene<ISceneGameOver>();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Closes the battle commands menu and forgets the scheduling battler and its commands.
    /// </summary>
    private void CloseCommandsMenu()
    {
        if (commandsMenu != null)
        {
            GameAgent.SceneEngine.Find<ISceneBattle>()?.UserInterfaceController.Unregister(commandsMenu);
        }

        commandsMenu = null;
        SchedulingBattler = null;
        schedulingBattlerCommands.Clear();
    }

    private static float Evaluate(string formula, IBattler battler) => formula.EvaluateFormulaAsFloatingPoint(new Dictionary<string, StatisticsContainer> { { string.Empty, battler.Statistics } });

    /// <summary>
    /// Applies the acting battler's results, takes out the battlers removed by them, and moves the
    /// battler's counter on: to zero less the cool-down, or down by the order reduction.
    /// </summary>
    private void FinishAction()
    {
        var battler = ActingBattler;
        var action = actingAction;
        ActingBattler = null;
        actingAction = null;
        isActionFinished = false;
        foreach (var result in action.Results ?? [])
        {
            result.Apply();
        }

        battler.ActingSequence?.Dispose();
        battler.ActingSequence = null;
        UpdateRemovals();
        Turns++;
        battler.Statistics.Update(TraitEffectOccurrence.Turn, 1);
        if (Settings.IsCounterBasedBattle)
        {
            battler.Counter = -action.CoolDown;
        }
        else
        {
            battler.Counter -= Evaluate(Settings.TurnBasedBattleOrderReductionFormula, battler);
            if (IsSwitchOn(Settings.TurnBasedBattleUseRounds))
            {
                actedThisRound.Add(battler);
            }
        }
    }

    private static string First(params string[] values) => values.FirstOrDefault(value => !string.IsNullOrEmpty(value)) ?? string.Empty;

    private static string Format(string message, IBattler user, IBattler target) => message.Replace(ActionSequenceResult.UserTag, user?.Name).Replace(ActionSequenceResult.TargetTag, target?.Name);

    /// <summary>
    /// Gets the action sequence of the skill or item when it has its own, otherwise the settings'
    /// sequence for heroes or enemies; an action with neither has none.
    /// </summary>
    private static ActionSequence GetActionSequence(IBattleAction action, Skill skill, Item item)
    {
        if (skill == null && item == null)
        {
            return null;
        }

        var index = item?.UseCustomActionSequence == true ? item.ActionSequence
            : skill?.UseCustomActionSequence == true ? skill.ActionSequence
            : action.User.IsHero ? Settings.HeroActionSequence : Settings.EnemyActionSequence;
        return RPGAgent.Database.ActionSequences.GetValueAtIndexOrDefault(index);
    }

    /// <summary>
    /// Gets the counter the battler must reach to act: the target formula's value, or the maximum
    /// when there is no target formula.
    /// </summary>
    private static float GetCounterTarget(IBattler battler) => Evaluate(string.IsNullOrEmpty(Settings.CounterBasedBattleTargetFormula) ? Settings.CounterBasedBattleTargetMaximumFormula : Settings.CounterBasedBattleTargetFormula, battler);

    private static int GetFreeSlot(List<IBattler> side) => Enumerable.Range(0, side.Count + 1).First(slot => side.All(battler => battler.Slot != slot));

    /// <summary>
    /// Builds the action's results: its battle message on the user, the user effects on the user,
    /// and for each target whose success roll passes the statistic changes and status effects of
    /// the target effects (a failure message for one whose roll fails).
    /// </summary>
    private static List<BattleActionResult> GetResults(IBattleAction action, StatisticsContainer statistics)
    {
        var user = action.User;
        var results = new List<BattleActionResult>();
        if (!string.IsNullOrEmpty(action.BattleMessage))
        {
            results.Add(new MessageBattleActionResult { Target = user, Message = Format(action.BattleMessage, user, action.Targets.FirstOrDefault()) });
        }

        if (action.UserEffects != null)
        {
            AddEffectResults(results, action.UserEffects, action.UserEffects.CalculateUserStatisticEffects(statistics, user.Statistics, null), user);
        }

        foreach (var target in action.Targets)
        {
            var formulaStatistics = new Dictionary<string, StatisticsContainer>
            {
                { string.Empty, statistics ?? StatisticsContainer.Empty },
                { "User", user.Statistics },
                { "Target", target.Statistics },
            };
            if (!string.IsNullOrWhiteSpace(action.SuccessFormula) && !MathAgent.RandomSuccessCheck(action.SuccessFormula.EvaluateFormulaAsInteger(formulaStatistics)))
            {
                results.Add(new MessageBattleActionResult { Target = target, Message = Format(First(action.FailureMessage, Settings.FailureMessage), user, target) });
            }
            else if (action.TargetEffects != null)
            {
                AddEffectResults(results, action.TargetEffects, action.TargetEffects.CalculateTargetStatisticEffects(statistics, user.Statistics, target.Statistics), target);
            }
        }

        return results;
    }

    /// <summary>
    /// Finds what the action uses: a hero's skill slot, a skill, an inventory slot's item or an
    /// item (with the skill of an item that uses one), and the statistics its formulas read.
    /// </summary>
    private static (Skill Skill, Item Item, InventorySlot Slot, StatisticsContainer Statistics) GetSource(IBattleAction action)
    {
        var skillSlot = action.SkillSlotUse?.Get<SkillSlot>();
        var inventorySlot = action.InventoryUse?.Get<InventorySlot>();
        var item = inventorySlot?.ItemBase as Item ?? action.ItemUse?.Get<Item>();
        var skill = skillSlot?.Skill ?? action.SkillUse?.Get<Skill>() ?? (item?.IsSkill == true ? RPGAgent.Database.Skills.GetValueAtIndexOrDefault(item.Skill) : null);
        return (skill, item, inventorySlot, skillSlot?.Statistics ?? action.Statistics);
    }

    /// <summary>
    /// Gives the battler its starting counter: the initial formula in the counter-based mode, the
    /// order formula in the turn-based mode.
    /// </summary>
    private static void InitializeCounter(IBattler battler)
    {
        battler.Counter = Evaluate(Settings.IsCounterBasedBattle ? Settings.InitialFormula : Settings.TurnBasedBattleOrderFormula, battler);
        WriteCounterStatistic(battler);
    }

    private static bool IsSwitchOn(SwitchOrValue value) => value?.Evaluate(null, GameAgent.GlobalData.Switches) == true;

    private static void Place(IBattler battler, Vector3D position)
    {
        battler.StartingPosition = position;
        battler.VirtualPosition = position;
    }

    private static void PlayMusic(Music music)
    {
        if (!string.IsNullOrEmpty(music?.Name))
        {
            GameAgent.Audio.Play(music);
        }
    }

    /// <summary>
    /// Fills the action from its skill or item: effects (an item using a skill takes the skill's
    /// unless told to ignore them), messages, success formula, animation, escape and global script,
    /// the scope when none is set, and the warm-up and cool-down (their formulas falling back to
    /// the settings').
    /// </summary>
    private static (Skill Skill, Item Item, InventorySlot Slot, StatisticsContainer Statistics) Resolve(IBattleAction action)
    {
        var source = GetSource(action);
        var (skill, item, _, _) = source;
        if (skill == null && item == null)
        {
            return source;
        }

        action.TargetEffects = skill != null && item?.IgnoreSkillTargetEffects != true ? skill.TargetEffectTable : item.TraitEffectTable;
        action.UserEffects = skill != null && item?.IgnoreSkillUserEffects != true ? skill.UserEffectTable : null;
        action.BattleMessage = First(item?.BattleMessage, skill?.BattleMessage);
        action.FailureMessage = First(item?.FailureMessage, skill?.FailureMessage);
        action.SuccessFormula = First(item?.SuccessFormula, skill?.SuccessFormula);
        action.AnimationID = item?.Animation ?? skill.Animation;
        action.IsEscape = skill?.IsEscape == true;
        action.IsGlobalScript = item?.IsGlobalScript ?? skill.IsGlobalScript;
        action.GlobalScript = item?.GlobalScript ?? skill.GlobalScript;
        if (action.UseScope == UseScope.None)
        {
            action.UseScope = item?.UseScope ?? skill.UseScope;
        }

        action.WarmUp = Evaluate(First(item?.WarmUpFormula, skill?.WarmUpFormula, Settings.WarmUpFormula), action.User);
        action.CoolDown = Evaluate(First(item?.CoolDownFormula, skill?.CoolDownFormula, Settings.CoolDownFormula), action.User);
        return source;
    }

    /// <summary>
    /// Runs the closing script (victory, defeat or escape), if any; once it ends the battle scene
    /// closes, unless the script ended the battle itself.
    /// </summary>
    private void RunClosingScript(Script script)
    {
        if (script?.Commands.Count > 0)
        {
            scriptHandler.Execute(script);
        }

        scriptHandler.ContinueWith = () => EndBattleScene(true);
    }

    /// <summary>
    /// Opens the hero's menu, or schedules the enemy's programmed actions.
    /// </summary>
    private bool Schedule(IBattler battler) => battler.IsHero ? ScheduleBattleActionForHero(battler) : ScheduleBattleActionForEnemy(battler);

    /// <summary>
    /// Counter-based mode: unless the battle is paused, active counters rise by the increment formula
    /// per second up to the maximum, and battlers at the target schedule an action or, with one
    /// scheduled, act.
    /// </summary>
    private void UpdateCounters(TimeSpan interval)
    {
        if (IsPaused)
        {
            return;
        }

        foreach (var battler in ActiveBattlers.Where(battler => battler.IsCounterActive).ToList())
        {
            var growth = Evaluate(Settings.CounterBasedBattleCounterIncrementFormula, battler) * (float)interval.TotalSeconds;
            battler.Counter = Math.Min(battler.Counter + growth, Evaluate(Settings.CounterBasedBattleTargetMaximumFormula, battler));
            battler.Statistics.Update(TraitEffectOccurrence.Counter, growth);
            WriteCounterStatistic(battler);
        }

        foreach (var battler in ActiveBattlers.Where(battler => battler.IsSchedulable && battler.Counter >= GetCounterTarget(battler)).ToList())
        {
            if (battler.ScheduledBattleActions.Count > 0)
            {
                if (ActingBattler == null)
                {
                    Act(battler);
                }
            }
            else if (!battler.IsHero || SchedulingBattler == null)
            {
                Schedule(battler);
            }
        }
    }

    /// <summary>
    /// Takes out of the fight the battlers carrying a status effect that removes their side, with
    /// their removal sequence, and brings back those no longer carrying one.
    /// </summary>
    private void UpdateRemovals()
    {
        foreach (var battler in battlers)
        {
            var isRemoved = battler.Statistics.StatusEffects.Any(effect => battler.IsEnemy ? effect.RemoveEnemyFromBattle : effect.RemoveHeroFromBattle);
            if (battler.IsActive != isRemoved)
            {
                continue;
            }

            battler.IsActive = !isRemoved;
            if (isRemoved)
            {
                battler.ScheduledBattleActions.Clear();
                var index = !battler.IsEnemy ? Settings.HeroRemovalActionSequence : battler.Enemy.UseCustomRemovalActionSequence ? battler.Enemy.RemovalActionSequence : Settings.EnemyRemovalActionSequence;
                battler.ActiveSequence = RPGAgent.Database.ActionSequences.GetValueAtIndexOrDefault(index)?.GetInstance(new BattleAction { User = battler, Targets = [battler] });
            }
        }
    }

    /// <summary>
    /// Closes the menu once the scheduling hero has an action (or left the fight), and opens it
    /// again if it was closed without one.
    /// </summary>
    private void UpdateSchedulingBattler()
    {
        if (SchedulingBattler == null)
        {
            return;
        }

        if (SchedulingBattler.ScheduledBattleActions.Count > 0 || !SchedulingBattler.IsActive)
        {
            CloseCommandsMenu();
        }
        else if (GameAgent.SceneEngine.Find<ISceneBattle>()?.UserInterfaceController.RegisteredUserInterfaces.Contains(commandsMenu) != true)
        {
            ScheduleBattleActionForHero(SchedulingBattler);
        }
    }

    /// <summary>
    /// Turn-based mode: when no one acts, chooses or waits, the battler with the highest order value
    /// (with rounds, among those who have not acted this round) schedules its action and performs
    /// it. A round ends once every battler able to act has acted; the order values are then drawn
    /// anew.
    /// </summary>
    private void UpdateTurns()
    {
        if (ActingBattler != null || SchedulingBattler != null || scriptHandler.IsRunning)
        {
            return;
        }

        var next = ActiveBattlers.Where(battler => battler.IsSchedulable && !actedThisRound.Contains(battler)).OrderByDescending(battler => battler.Counter).FirstOrDefault();
        if (next == null)
        {
            if (IsSwitchOn(Settings.TurnBasedBattleUseRounds))
            {
                Rounds++;
                actedThisRound.Clear();
                foreach (var battler in ActiveBattlers.ToList())
                {
                    battler.Statistics.Update(TraitEffectOccurrence.Round, 1);
                    battler.Counter = Evaluate(Settings.TurnBasedBattleOrderFormula, battler);
                }
            }

            return;
        }

        if (next.ScheduledBattleActions.Count > 0 || Schedule(next) && next.ScheduledBattleActions.Count > 0)
        {
            Act(next);
        }
    }

    /// <summary>
    /// Writes the battler's counter into the statistic the settings name, when the battler has it.
    /// </summary>
    private static void WriteCounterStatistic(IBattler battler)
    {
        var name = Settings.StatisticForCounter;
        if (!string.IsNullOrEmpty(name) && battler.Statistics.Current.ContainsKey(name))
        {
            battler.Statistics.SetValue(name, battler.CounterAsInteger);
        }
    }

    #endregion
}

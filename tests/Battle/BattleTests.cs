/*
 * Each test starts the sample game through NewGame.Begin with an input script of frame waits and
 * confirms. It changes the static database where needed, then calls Start, which runs a
 * StartBattleCommand and five frames. The test then advances frames and checks
 * RPGAgent.BattleManager, the party, the global variables and the current scene. Database edits
 * must come before Start so that the battle being set up reads them.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements;
using BELTEZA.Game.RPGCore.Models.DataSources;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Character;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Tests.Maps;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Battle;

/// <summary>
/// Battles of the sample game against its formation (two slimes, each tackling and giving 10 money
/// and a Potion), started from the start map by a script.
/// </summary>
public class BattleTests
{
    [Fact]
    public void ATurnBasedBattleWonByConfirmingTheHerosFirstCommandGivesTheRewardsAndRunsTheVictoryScript()
    {
        // One confirm on Fire a round (confirm cools down for 500 ms): each Fire takes a slime to 0
        // hp, and the slime then knocks itself out on its turn. The last confirm closes the victory
        // script's message.
        using var game = NewGame.Begin("wait 10\nconfirm\nwait 40\nconfirm\nwait 40\nconfirm\n");
        // The map scene is kept before the battle so that the test can later check that the very
        // same scene instance is current again.
        var map = NewGame.Scene;
        var manager = Start(game);
        Assert.True(RPGAgent.Database.System.SceneBattle.IsTurnBasedBattle);
        Assert.Same(manager.Heroes[0], manager.SchedulingBattler);
        Assert.Equal("Fire", manager.SchedulingBattlerCommands[0].Name);

        // Start has already used 5 frames, so the input script's later waits and confirms fall
        // inside these 55 frames.
        game.Frames(55);
        Assert.Equal(BattlePhase.Victory, manager.Phase);
        Assert.Equal(95, manager.Heroes[0].Statistics.Current["hp"]);
        Assert.Contains("The slimes are beaten!", game.Output.ToString());
        game.Frames(40);
        Assert.Same(map, GameAgent.SceneEngine.Current);
        // Each of the two slimes gives 10 money, so the summary shows 20 and the party's 120 means
        // it held 100 before the battle.
        Assert.Equal((120, 20), (RPGAgent.Party.Money, manager.BattleSummary.Money));
        // Potions are counted across every slot named Potion, so the check holds however the
        // inventory groups them: one Potion per slime gives 2.
        Assert.Equal(2, RPGAgent.Party.Inventory.Slots.Where(slot => slot.Name == "Potion").Sum(slot => slot.Items.Count));
    }

    [Fact]
    public void AfterAVictoryTheBattleSummaryDataSourceGivesTheIDOfAnItemWon()
    {
        // The slimes drop Potions and no equipment.
        using var game = NewGame.Begin("wait 10\nconfirm\nwait 40\nconfirm\n");
        var manager = Start(game);
        game.Frames(55);
        Assert.Equal(BattlePhase.Victory, manager.Phase);
        Assert.Empty(manager.BattleSummary.Equipment);

        // Reads the unique ID of the summary's item at index 0 into variable 1. It is compared as
        // a string because the variables hold string values.
        game.Run(new SaveValueCommand { Index = 1, Source = new BattleSummaryDataSource { BattleSummaryProperty = BattleSummaryProperty.ItemUniqueID, ParameterIndex = new VariableOrValue { Value = "0" } } });
        Assert.Equal(manager.BattleSummary.Items[0].UniqueID.ToString(), GameAgent.GlobalData.Variables[1].Value);
    }

    [Fact]
    public void AVictorysGlobalVariableRewardWithARandomWholeNumberSetsThatNumberOverItsDecimalValue()
    {
        using var game = NewGame.Begin("wait 10\nconfirm\nwait 40\nconfirm\n");
        // The random range from 4 to 4 can only yield 4, so the expected value shows that the
        // random whole number replaces the 1.5.
        RPGAgent.Database.Enemies.Items[0].BattleRewards[0].Elements.Add(new GlobalVariableBattleRewardElement { Index = 1, Value = "1.5", Random = true, RandomStart = "4", RandomEnd = "4" });
        var manager = Start(game);
        game.Frames(55);
        Assert.Equal(BattlePhase.Victory, manager.Phase);
        Assert.Equal("4", GameAgent.GlobalData.Variables[1].Value);
    }

    [Fact]
    public void ADefeatRunsTheDefeatScript()
    {
        // The confirm closes the defeat script's message once its 500 ms cooldown is over.
        using var game = NewGame.Begin("wait 50\nconfirm\n");
        var manager = Start(game);
        // Knocked Out (status effect 0) takes the only hero out of the fight.
        game.Run(new ChangeStatusCommand { IsAdd = true, StatusEffect = 0, Target = new ActorReference { IsPartyMember = true } });
        game.Frames(2);
        Assert.Equal(BattlePhase.Defeat, manager.Phase);
        Assert.Contains("The party has fallen.", game.Output.ToString());
        // The battlers are copied before teardown because manager.Battlers is empty afterwards,
        // and the copy is still needed to check their disposal.
        var battlers = manager.Battlers.Cast<Actor>().ToList();
        // The input waits 50 frames before confirming, so 60 frames cover closing the defeat
        // message and switching to the game-over scene.
        game.Frames(60);
        Assert.IsAssignableFrom<ISceneGameOver>(GameAgent.SceneEngine.Current);
        Assert.False(manager.IsRunning);
        // The battlers are disposed and the hero's Knocked Out, which ends with the battle, is lifted.
        Assert.Empty(manager.Battlers);
        Assert.All(battlers, battler => Assert.True(battler.IsDisposed));
        Assert.Empty(RPGAgent.Party.Members[0].Statistics.StatusEffects);
    }

    [Fact]
    public void ABattleLostWithNoDefeatScriptReturnsToTheMapWhenTheMapSettingsDisableGameOver()
    {
        using var game = NewGame.Begin();
        var map = NewGame.Scene;
        RPGAgent.Database.System.SceneMap.IsBattleDefeatEnabled = false;
        // An empty Script stands for no defeat script, so only the map setting decides where a
        // lost battle goes.
        RPGAgent.Database.System.SceneBattle.DefeatScript = new Script();
        var manager = Start(game);
        game.Run(new ChangeStatusCommand { IsAdd = true, StatusEffect = 0, Target = new ActorReference { IsPartyMember = true } });
        game.Frames(30);
        Assert.Equal(BattlePhase.Defeat, manager.Phase);
        Assert.Same(map, GameAgent.SceneEngine.Current);
        Assert.Empty(manager.Battlers);
    }

    [Fact]
    public void BattleCommandsScheduleShowAndClearTargetsChangeTheSpeedAndEndTheBattle()
    {
        using var game = NewGame.Begin();
        var map = NewGame.Scene;
        // A targeting animation, so that a targeted battler shows one.
        RPGAgent.Database.Animations.Items.Add(new Animation());
        var manager = Start(game);
        var (hero, first, second) = (manager.Heroes[0], manager.Enemies[0], manager.Enemies[1]);
        // The scripts below run through the battle menu's own script handler, as the menu's
        // interface scripts would, rather than through game.Run.
        var menu = GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.OfType<IMenuInstance>().Single();
        var fire = manager.SchedulingBattlerCommands[0];
        // With auto-targeting off, the target IDs and SelectAll passed to the commands decide the
        // targets.
        fire.AutoTarget = false;
        // Animation counts are checked relative to this baseline, since battlers can already carry
        // animations.
        var shown = first.Animations.Count;

        menu.UserInterfaceScriptHandler.Execute(Run(new ShowBattleCommandTargetsCommand { BattleCommandUniqueID = fire.UniqueID.ToString(), TargetUniqueID = second.UniqueID.ToString() }));
        Assert.Equal((shown, shown + 1), (first.Animations.Count, second.Animations.Count));
        // SelectAll adds a targeting animation to the first slime only, because the second already
        // shows one. Targets selected earlier are therefore not shown twice.
        menu.UserInterfaceScriptHandler.Execute(Run(new ShowBattleCommandTargetsCommand { BattleCommandUniqueID = fire.UniqueID.ToString(), SelectAll = true }));
        Assert.Equal((shown + 1, shown + 1), (first.Animations.Count, second.Animations.Count));
        menu.UserInterfaceScriptHandler.Execute(Run(new ClearBattleCommandTargetsCommand()));
        Assert.Equal((shown, shown), (first.Animations.Count, second.Animations.Count));

        // The selected item's command (the context) is scheduled, against the target its ID names.
        menu.UserInterfaceScriptHandler.Execute(Run(new ScheduleBattleCommandCommand { TargetUniqueID = second.UniqueID.ToString() }), fire);
        Assert.Equal(new[] { second }, Assert.Single(hero.ScheduledBattleActions).Targets);
        game.Frames(5);
        // A slime has 30 hp, so the untouched first slime stays at 30 while Fire took the
        // scheduled target to 0.
        Assert.Equal((30, 0), (first.Statistics.Current["hp"], second.Statistics.Current["hp"]));
        // Without a context, the command named by its ID.
        Assert.Same(hero, manager.SchedulingBattler);
        var command = manager.SchedulingBattlerCommands[0];
        command.AutoTarget = false;
        // Without a menu context the command comes from its unique ID, and SelectAll targets both
        // enemies in their order.
        game.Run(new ScheduleBattleCommandCommand { BattleCommandUniqueID = command.UniqueID.ToString(), SelectAll = true });
        Assert.Equal(new[] { first, second }, Assert.Single(hero.ScheduledBattleActions).Targets);

        game.Run(new ChangeBattleSpeedCommand { Multiplier = 2.5f });
        // The multiplier passed to the command becomes the manager's update time scalar as is.
        Assert.Equal(2.5f, manager.UpdateTimeScalar);
        game.Run(new EndBattleCommand { ReturnToPriorScene = true });
        // Ending the battle stops the manager and clears its battlers at once, while the return to
        // the map takes frames.
        Assert.False(manager.IsRunning);
        Assert.Empty(manager.Battlers);
        game.Frames(30);
        Assert.Same(map, GameAgent.SceneEngine.Current);
    }

    [Fact]
    public void ASlimesBattleProgramTacklesUntilItsHpIsZeroThenKnocksItselfOut()
    {
        using var game = NewGame.Begin();
        var manager = Start(game);
        var (hero, slime) = (manager.Heroes[0], manager.Enemies[0]);

        Assert.True(manager.ScheduleBattleActionForEnemy(slime));
        var tackle = Assert.Single(slime.ScheduledBattleActions);
        Assert.Equal("Tackle", tackle.SkillUse.Get<Skill>().Name);
        Assert.Equal(new[] { hero }, tackle.Targets);
        slime.ScheduledBattleActions.Clear();

        // Taking 30 hp brings the slime to 0, which makes its program choose the knock-out action
        // instead of Tackle.
        slime.Statistics.AddValue("hp", -30);
        Assert.True(manager.ScheduleBattleActionForEnemy(slime));
        var knockOut = Assert.Single(slime.ScheduledBattleActions);
        Assert.Null(knockOut.SkillUse);
        // The knock-out has no skill use; calling its coded action directly applies Knocked Out.
        // The slime only becomes inactive after the next frame.
        knockOut.CodedAction();
        Assert.Equal("Knocked Out", Assert.Single(slime.Statistics.StatusEffects).Name);
        game.Frames(1);
        Assert.False(slime.IsActive);
    }

    [Fact]
    public void ACounterBasedBattleRaisesTheCountersToTheMenuAndActsOnConfirm()
    {
        // The counters rise 50 a second from 0 to the target 100: the hero's menu opens after two
        // seconds.
        using var game = NewGame.Begin("wait 150\nconfirm\n");
        // The battle mode is set before Start, because the battle reads it when it begins.
        RPGAgent.Database.System.SceneBattle.IsCounterBasedBattle = true;
        var manager = Start(game);
        var hero = manager.Heroes[0];
        Assert.Null(manager.SchedulingBattler);
        game.Frames(55);
        // Start's 5 frames plus these 55 make 60 frames, or one second, which at 50 a second puts
        // the counter near 50. The range allows for frame timing.
        Assert.InRange(hero.Counter, 40, 60);
        Assert.Null(manager.SchedulingBattler);

        game.Frames(80);
        // After 140 frames, more than the 120 that two seconds take, the counter reaches 100 and
        // the menu pauses the battle.
        Assert.Same(hero, manager.SchedulingBattler);
        Assert.True(manager.IsPaused);
        // The counter stops at the target of 100 and does not keep rising.
        Assert.Equal(100, hero.Counter);
        Assert.All(manager.Enemies, slime => Assert.Single(slime.ScheduledBattleActions));
        Assert.Equal(0, manager.Turns);

        game.Frames(20);
        // The confirm lets the hero and both slimes act, giving three turns.
        Assert.Equal(3, manager.Turns);
        Assert.Equal(90, hero.Statistics.Current["hp"]);
        Assert.Single(manager.Enemies, slime => slime.Statistics.Current["hp"] == 0);
        // Each battler that acted starts its counter again from near 0.
        Assert.All(manager.Battlers, battler => Assert.InRange(battler.Counter, 0, 20));
    }

    [Fact]
    public void AnEffectThatDisablesBothActionsAndCounterGrowthStopsTheSlimesCounter()
    {
        using var game = NewGame.Begin();
        RPGAgent.Database.System.SceneBattle.IsCounterBasedBattle = true;
        var effect = new StatusEffect { Name = "Frozen", DisableBattleActions = true, DisableBattleCounterGrowth = true };
        RPGAgent.Database.StatusEffects.Items.Add(effect);
        var manager = Start(game);
        var (frozen, other) = (manager.Enemies[0], manager.Enemies[1]);
        // The effect is applied after Start, so the slime's counter may already have risen; the
        // check compares against this snapshot.
        RPGAgent.StatusEffectManager.Apply(frozen.Statistics, effect);
        var counter = frozen.Counter;

        game.Frames(55);
        Assert.False(frozen.IsSchedulable);
        Assert.Equal(counter, frozen.Counter);
        // The other slime, which is not frozen, grows at the usual rate, as in the counter test
        // above.
        Assert.InRange(other.Counter, 40, 60);
    }

    [Fact]
    public void AUseItemSkillListsTheInventoryEntriesThatItsNegatedFilterGroupLetsThrough()
    {
        using var game = NewGame.Begin();
        // Adds one of item 0 and one of item 1, so that there are two entries for the filter to
        // pick from.
        game.Run(new ChangeInventoryCommand { ItemIndex = 0, ItemQuantity = 1 }, new ChangeInventoryCommand { ItemIndex = 1, ItemQuantity = 1 });
        var fire = RPGAgent.Database.Skills.Items[0];
        fire.IsUseItem = true;
        // The negated AND group lets through only entries whose Name does not equal Potion, which
        // leaves Ether.
        fire.ItemFilterGroups.Add(new FilterGroup { IsAndOperation = true, IsNotOperation = true, Filters = { new Filter { Property = "Name", Operand = Operand.Equals, Value = "Potion" } } });

        var manager = Start(game);
        Assert.Equal(["Ether"], manager.SchedulingBattlerCommands[0].Children.Select(command => command.Name));
    }

    /// <summary>
    /// Starts the sample formation's battle from the map, as a script does, and runs the frames
    /// until the hero chooses a command.
    /// </summary>
    private static IBattleManager Start(GameSession game)
    {
        game.Run(new StartBattleCommand { BattleBackdropIndex = 0, EnemyFormationIndex = 0 });
        game.Frames(5);
        // Checking here makes a battle that failed to start fail in Start itself, rather than in a
        // later assertion.
        Assert.IsAssignableFrom<ISceneBattle>(GameAgent.SceneEngine.Current);
        Assert.True(RPGAgent.BattleManager.IsRunning);
        return RPGAgent.BattleManager;
    }

    /// <summary>
    /// Wraps commands in a Script so that they can be passed to a user interface script handler's
    /// Execute.
    /// </summary>
    private static Script Run(params Command[] commands) => new() { Commands = [.. commands] };
}

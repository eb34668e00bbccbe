using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements;
using BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Tests.Maps;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Battle;

/// <summary>
/// The sample formation's battle (two slimes) with the parts joined to it: interrupt programs,
/// the hero's action sequence (its result annotation and flash on the target) and party commands.
/// </summary>
public class BattleJoinTests
{
    [Fact]
    public void AnEnemysValidInterruptsGoAheadOfItsChosenActionUnlessAProgramPreventsThem()
    {
        using var game = NewGame.Begin();
        // First in the slime's list, an interrupt using Fire; its Tackle program comes last.
        var programs = RPGAgent.Database.Enemies.Items[0].BattleProgramming.Programs;
        var interrupt = new BattleProgram { IsInterrupt = true, Conditions = programs[1].Conditions, Elements = [new SkillBattleProgramElement { Skill = 0 }] };
        programs.Insert(0, interrupt);
        var manager = Start(game);
        var slime = manager.Enemies[0];
        string[] Schedule()
        {
            slime.ScheduledBattleActions.Clear();
            Assert.True(manager.ScheduleBattleActionForEnemy(slime));
            return [.. slime.ScheduledBattleActions.Select(action => (action.IsInterrupt ? "!" : "") + action.SkillUse.Get<Skill>().Name)];
        }

        Assert.Equal(["!Fire", "Tackle"], Schedule());
        programs[2].PreventsFurtherInterrupts = true;
        Assert.Equal(["Tackle"], Schedule());
        interrupt.IgnoresBattleUpdates = true;
        Assert.Equal(["!Fire", "Tackle"], Schedule());
    }

    [Fact]
    public void TheHerosResultAnnotationShowsOnTheTargetForItsWholeDuration()
    {
        // The confirm chooses Fire, which takes a slime to 0 hp.
        using var game = NewGame.Begin("wait 10\nconfirm\n");
        RPGAgent.Database.System.SceneBattle.ActionResult.Effects.Add(new WaitAnnotationEffect { Duration = TimeSpan.FromSeconds(0.4) });
        var manager = Start(game, new ResultActionSequenceElement { IsTargetResult = true });
        // 0.4 s are 24 frames.
        Assert.Equal(24, Frames(game, 60, () => manager.Enemies.Count(slime => slime.Annotations.Count > 0)));
    }

    [Fact]
    public void AFlashTheHerosActionSequencePutsOnTheTargetIsThereWhenTheFrameIsRendered()
    {
        using var game = NewGame.Begin("wait 10\nconfirm\n");
        var red = new Color(255, 0, 0);
        var manager = Start(game, new ColorFlashActionSequenceElement { IsInstant = true, IsTarget = true, End = red });
        Assert.Equal(1, Frames(game, 30, () => manager.Enemies.Sum(slime => slime.Animations.Count(animation => animation.Flash.Equals(red)))));
    }

    [Fact]
    public void PartyCommandsInABattleMoveAndRemoveTheHeroesAndTheirBattlers()
    {
        using var game = NewGame.Begin();
        var manager = Start(game);
        var leader = RPGAgent.Party.ActiveMembers[0];
        game.Run(new AddCharacterCommand { Character = 0 });
        var second = RPGAgent.Party.ActiveMembers[1];
        Assert.Equal([leader, second], manager.Heroes.Select(battler => battler.Hero));

        game.Run(new ChangePartyMemberCommand { IsInactive = true, Target = new ActorReference { IsPartyMember = true, Identifier = 1 } });
        Assert.Equal([second], RPGAgent.Party.InactiveMembers);
        Assert.Equal([leader], manager.Heroes.Select(battler => battler.Hero));
        game.Run(new RemoveCharacterCommand { Target = new ActorReference { IsPartyMember = true, Identifier = 0 } });
        Assert.Empty(RPGAgent.Party.ActiveMembers);
        Assert.Empty(manager.Heroes);
    }

    /// <summary>
    /// Runs frames and adds up what <paramref name="count"/> sees after each, as the renderer would.
    /// </summary>
    private static int Frames(GameSession game, int frames, Func<int> count)
    {
        var sum = 0;
        for (var frame = 0; frame < frames; frame++)
        {
            game.Frames(1);
            sum += count();
        }

        return sum;
    }

    /// <summary>
    /// Gives the heroes' actions a sequence of the elements (the enemies' stays none), then starts
    /// the sample formation's battle from the map as a script does, and runs the frames until the
    /// hero chooses a command.
    /// </summary>
    private static IBattleManager Start(GameSession game, params ActionSequenceElement[] elements)
    {
        RPGAgent.Database.System.SceneBattle.HeroActionSequence = 1;
        RPGAgent.Database.ActionSequences.Items.AddRange([new ActionSequence(), new ActionSequence { ActingSequence = [.. elements] }]);
        game.Run(new StartBattleCommand { BattleBackdropIndex = 0, EnemyFormationIndex = 0 });
        game.Frames(5);
        Assert.IsAssignableFrom<ISceneBattle>(GameAgent.SceneEngine.Current);
        return RPGAgent.BattleManager;
    }
}

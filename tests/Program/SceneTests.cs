/*
 * Checks scene changes driven by title menu input and by scene commands: exiting, game over,
 * returning to the title and resetting the game. Menu input is scripted with waits so the cursor
 * can move, and the results are read from the scene engine and the session's text output. The
 * reset test also checks that a reset replaces the party and its switches.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using Xunit;

namespace BELTEZA.Game.Tests.Program;

public class SceneTests
{
    [Fact]
    public void TitleShowsItsMenuAndDownDownConfirmRunsTheExitItem()
    {
        // The second down waits out the cursor's cooldown (125 ms).
        using var game = new GameSession("wait 2\ndown\nwait 10\ndown\nwait 10\nconfirm\n");

        game.Frames(2);
        Assert.IsAssignableFrom<ISceneTitle>(GameAgent.SceneEngine.Current);
        Assert.Contains("music: Title", game.Output.ToString());
        Assert.Contains("Sample Quest\nNew Game\nLoad Game\nExit", game.Output.ToString().ReplaceLineEndings("\n"));

        game.Frames(30);
        // Two downs reach the third item, Exit, and confirming it stops the scene engine.
        Assert.False(GameAgent.SceneEngine.IsRunning);
    }

    [Fact]
    public void ExitCommandEndsTheProgram()
    {
        using var game = new GameSession();
        game.Frames(1);

        // game.Run returns the command's handler, which is expected to have finished.
        var handler = game.Run(new SceneExitCommand());

        Assert.False(handler.IsRunning);
        Assert.False(GameAgent.SceneEngine.IsRunning);
        Assert.Null(GameAgent.SceneEngine.Current);
    }

    [Fact]
    public void GameOverTitleAndResetGameChangeScenes()
    {
        using var game = new GameSession();
        game.Frames(1);

        game.Run(new SceneGameOverCommand());
        game.Frames(1);
        Assert.IsAssignableFrom<ISceneGameOver>(GameAgent.SceneEngine.Current);
        Assert.Contains("music: GameOver", game.Output.ToString());
        Assert.Contains("Game Over\nTitle\nExit", game.Output.ToString().ReplaceLineEndings("\n"));

        game.Run(new SceneTitleCommand());
        Assert.IsAssignableFrom<ISceneTitle>(GameAgent.SceneEngine.Current);

        var party = RPGAgent.Party;
        game.Run(new SwitchCommand { Index = 3, Value = true }, new SceneResetGameCommand());
        Assert.IsAssignableFrom<ISceneTitle>(GameAgent.SceneEngine.Current);
        Assert.NotSame(party, RPGAgent.Party);
        // After the reset the new party is the same object as GameAgent.GlobalData.
        Assert.Same(RPGAgent.Party, GameAgent.GlobalData);
        // The old party keeps the switch it had before the reset; only the new party starts with
        // switch 3 off.
        Assert.True(party.Switches[3]);
        Assert.False(RPGAgent.Party.Switches[3]);
    }
}

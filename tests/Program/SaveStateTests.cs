/*
 * Checks saving and loading of game state through script commands. The first test saves in one
 * session, copies the save file into a fresh session's Saves folder, and loads it through the
 * title's Load Game item. It then compares position, money, variables, battle speed and play time.
 * The second test checks that a non-numeric save index writes no file and stores false.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.StateData;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Tests.Maps;
using Xunit;

namespace BELTEZA.Game.Tests.Program;

public class SaveStateTests
{
    [Fact]
    public void ASavedGameLoadsFromTheTitleWithItsPlaceMoneyVariableBattleSpeedAndPlayTime()
    {
        string save;
        TimeSpan playTime;
        Vector3D position;
        using (var game = NewGame.Begin(string.Concat(Enumerable.Repeat("right\n", 60))))
        {
            // Global 3 is set before saving so the load can be checked to restore it.
            GameAgent.GlobalData.Variables[3].Value = "7";
            game.Frames(120);
            // The save's success result is stored in switch 1. The later money of 150 is the
            // party's starting amount plus this 50.
            game.Run(new ChangeMoneyCommand { Money = 50 }, new ChangeBattleSpeedCommand { Multiplier = 2f }, new SaveStateCommand { StateIndex = 0, StoreResults = true, ResultIndex = 1 });
            Assert.True(GameAgent.GlobalData.Switches[1]);
            playTime = RPGAgent.Party.PlayTime;
            position = RPGAgent.Party.MapPosition;
            // After 120 frames of right presses the party is expected to stop at X 3.
            Assert.Equal(3f, position.X, 0.01f);
            save = File.ReadAllText(Path.Combine(game.Folder, "Saves", "0.json"));
        }

        // A fresh start with the save in its folder: Load Game on the title loads slot 0.
        using var load = new GameSession("wait 2\ndown\nwait 10\nconfirm\n");
        Directory.CreateDirectory(Path.Combine(load.Folder, "Saves"));
        File.WriteAllText(Path.Combine(load.Folder, "Saves", "0.json"), save);
        load.Frames(40);

        Assert.IsAssignableFrom<SceneMap>(GameAgent.SceneEngine.Current);
        Assert.Equal(position, RPGAgent.Party.MapPosition);
        Assert.Equal(150, RPGAgent.Party.Money);
        Assert.Equal("7", GameAgent.GlobalData.Variables[3].Value);
        Assert.Equal(2f, RPGAgent.BattleManager.UpdateTimeScalar);
        // Play time is expected to be restored and to grow by at most one second during the
        // loading frames.
        Assert.InRange(RPGAgent.Party.PlayTime, playTime, playTime + TimeSpan.FromSeconds(1));
    }

    [Fact]
    public void SavingToAnIndexThatIsNotANumberWritesNothingAndStoresFalse()
    {
        using var game = NewGame.Begin();
        // Switch 1 starts true, so reading false afterwards shows the command wrote its result.
        GameAgent.GlobalData.Switches[1] = true;

        game.Run(new SaveStateCommand { StateIndex = "first", StoreResults = true, ResultIndex = 1 });
        Assert.False(GameAgent.GlobalData.Switches[1]);
        Assert.False(Directory.Exists(Path.Combine(game.Folder, "Saves")));
    }
}

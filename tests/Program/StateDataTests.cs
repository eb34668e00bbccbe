/*
 * Tests the delete-state and load-state commands against slots written by Save. Save turns the
 * party into a state, calls SetData(false) on it and hands it to the data management agent. Each
 * command stores its result in the global switch chosen by ResultIndex, so the tests read switch 2
 * to see whether a slot was found and acted on.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.StateData;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Tests.Maps;
using Xunit;

namespace BELTEZA.Game.Tests.Program;

public class StateDataTests
{
    /// <summary>
    /// Saves the party and the global data into a slot through the data management stand-in.
    /// </summary>
    internal static RPGSaveState Save(int index)
    {
        // The party is captured as a state at this point. The load test below relies on this: it
        // changes the money after saving and sees the saved amount come back.
        var state = new RPGSaveState { Index = index, Party = RPGAgent.Party.ToState() };
        state.SetData(false);
        GameAgent.DataManagement.Save(state);
        return state;
    }

    [Fact]
    public void DeleteStateDeletesASavedSlotAndReportsWhetherItDid()
    {
        using var game = new GameSession();
        game.Frames(1);
        Save(1);

        // The first delete finds slot 1 and stores true. The slot's file is removed from the game
        // folder's Saves directory, and no non-empty state with index 1 remains.
        game.Run(new DeleteStateCommand { StateIndex = 1, StoreResults = true, ResultIndex = 2 });
        Assert.True(RPGAgent.Party.Switches[2]);
        Assert.False(File.Exists(Path.Combine(game.Folder, "Saves", "1.json")));
        Assert.DoesNotContain(GameAgent.DataManagement.States, state => state.Index == 1 && !state.IsEmpty);

        // Deleting the same slot a second time finds nothing, so false is stored into the same
        // switch.
        game.Run(new DeleteStateCommand { StateIndex = 1, StoreResults = true, ResultIndex = 2 });
        Assert.False(RPGAgent.Party.Switches[2]);
    }

    [Fact]
    public void LoadStateFindsSavedSlotsAndRefusesEmptyOnes()
    {
        // The found slot's load is left pending (its exit transition queued) and no frame runs:
        // loading needs the battle manager and the map scene, which do not exist yet.
        using var game = new GameSession();
        game.Frames(1);
        Save(1);

        // Slot 0 was never saved, so the load is refused and switch 2 is false.
        game.Run(new LoadStateCommand { StateIndex = 0, StoreResults = true, ResultIndex = 2 });
        Assert.False(RPGAgent.Party.Switches[2]);

        var scene = GameAgent.SceneEngine.Current;
        // A handler on the current scene runs the load directly instead of through game.Run. This
        // keeps the handler available afterwards so its IsRunning can be checked.
        var handler = new SceneScriptHandler(scene, scene);
        handler.Execute(new() { Commands = { new LoadStateCommand { StateIndex = 1, StoreResults = true, ResultIndex = 2 } } });
        Assert.True(RPGAgent.Party.Switches[2]);
        Assert.True(handler.IsRunning);
    }

    [Fact]
    public void LoadStateWithoutATransitionLoadsAtOnceAndStoresTrue()
    {
        using var game = NewGame.Begin();
        var money = RPGAgent.Party.Money;
        Save(1);
        RPGAgent.Party.Money += 50;

        // With UseTransition false, the load completes inside Run. The current scene becomes a
        // map, the money is back to its saved value and switch 2 is true.
        game.Run(new LoadStateCommand { StateIndex = 1, UseTransition = false, StoreResults = true, ResultIndex = 2 });
        Assert.IsAssignableFrom<SceneMap>(GameAgent.SceneEngine.Current);
        Assert.Equal(money, RPGAgent.Party.Money);
        Assert.True(GameAgent.GlobalData.Switches[2]);
    }
}

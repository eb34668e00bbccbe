/*
 * Runs scripted commands through a started GameSession and checks where their effects land.
 * Variables, switches and a called function write into the party, which is also the global data.
 * Party and save-slot commands reach heroes and saved states, and system commands reach the audio,
 * video, picture, graphics, input and timing agents. Each test builds its own session, runs one
 * frame and then passes its commands to Run in order, because later commands read values that
 * earlier ones wrote.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.RPGCore.Models.DataSources;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;
using BELTEZA.Game.RPGCore.Models.TagContextProviders;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Audio;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Picture;
using BELTEZA.Game.Shared.Models.Scripts.Commands.System;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Video;
using Xunit;

namespace BELTEZA.Game.Tests.Program;

public class ScriptTests
{
    [Fact]
    public void VariablesSwitchesAndFunctionsChangeThePartysGlobalData()
    {
        // The using declaration disposes the session when the test ends, so each test works on a
        // game it created itself.
        using var game = new GameSession();
        game.Frames(1);
        // The function triples its input into its output: local 100 = local 0 * 3.
        GameAgent.Database.Functions.Items.Add(new Function
        {
            InputVariableCount = 1,
            OutputVariableCount = 1,
            Script = new Script
            {
                Commands =
                {
                    new VariableCommand { IsLocal = true, Index = 100, Operation = Operation.Set, OperandLocalIndex = 0 },
                    new VariableCommand { IsLocal = true, Index = 100, Operation = Operation.Multiply, Value = "3" },
                },
            },
        });

        // Global variable 1 becomes 7 and switch 4 turns on. The function then receives variable 1
        // as its single input and writes its single output to variable 2, so variable 2 becomes 7
        // * 3 = 21.
        game.Run(
            new VariableCommand { Index = 1, Operation = Operation.Set, Value = "7" },
            new SwitchCommand { Index = 4, Value = true },
            new CallFunctionCommand
            {
                InputVariables = { new VariableOrValue { IsGlobalVariable = true, VariableIndex = 1 } },
                OutputVariables = { new VariableOrValue { IsGlobalVariable = true, VariableIndex = 2 } },
            });

        // The party object is itself GlobalData, which is why commands on global variables and
        // switches show up on RPGAgent.Party.
        Assert.Same(RPGAgent.Party, GameAgent.GlobalData);
        Assert.Equal(7, RPGAgent.Party.Variables[1].AsInteger);
        Assert.True(RPGAgent.Party.Switches[4]);
        Assert.Equal(21, RPGAgent.Party.Variables[2].AsInteger);
    }

    [Fact]
    public void SaveValueAndModifyTagsReachHeroesAndSaveSlots()
    {
        using var game = new GameSession();
        game.Frames(1);
        RPGAgent.Party.Money = 250;
        // Slot 1 is saved while the party holds 250 money, and SaveValueCommand later reads that
        // money from the saved slot.
        var saved = StateDataTests.Save(1);
        // Both tag commands take their unique ID from global variable 0. Read at different times,
        // that variable names two different targets.
        var fromGlobal0 = new VariableOrValue { IsGlobalVariable = true, VariableIndex = 0 };

        // Order matters here. AddCharacterCommand stores the new hero's ID in variable 0 through
        // StoreID, and the first tag command uses that ID. The VariableCommand then overwrites
        // variable 0 with the save slot's ID for the last tag command.
        game.Run(
            new AddCharacterCommand { Character = 0, IsReflectedImmediately = false, StoreID = true, Index = 0 },
            new ModifyTagsCommand { ContextProvider = new PartyTagContextProvider(), UniqueID = fromGlobal0, ChangedTags = new Tags { ["role"] = "knight" } },
            new VariableCommand { Index = 0, Operation = Operation.Set, Value = saved.UniqueID.ToString() },
            new SaveValueCommand { Index = 1, Source = new RPGSaveStateDataSource { SourceIndex = 0, RPGSaveStateProperty = RPGSaveStateProperty.Money } },
            new ModifyTagsCommand { ContextProvider = new RPGSaveStateTagContextProvider(), UniqueID = fromGlobal0, ChangedTags = new Tags { ["chapter"] = "2" } });

        // The role tag lands on the only active member. Variable 1 holds the slot's 250 money. The
        // chapter tag is confirmed by loading slot 1 back from data management.
        Assert.Equal("knight", Assert.Single(RPGAgent.Party.ActiveMembers).Tags["role"]);
        Assert.Equal(250, RPGAgent.Party.Variables[1].AsInteger);
        Assert.Equal("2", GameAgent.DataManagement.Load<RPGSaveState>(1).Tags["chapter"]);
    }

    [Fact]
    public void SystemCommandsReachTheirAgents()
    {
        using var game = new GameSession();
        game.Frames(1);

        // Each assertion below reads the agent or scene state driven by one of these commands,
        // taken in the same order.
        game.Run(
            new PlayMusicCommand { Value = new Music { Name = "Battle" } },
            new PlayVideoCommand { ID = 2, VideoFile = "Intro", Volume = 0.5f },
            new ShowPictureCommand { ID = 3 },
            new ChangeGraphicsCommand { IsResolutionEnabled = true, ResolutionWidth = 800, ResolutionHeight = 600, IsFullscreenEnabled = true, IsFullscreen = true },
            new ChangeGameSpeedCommand { Multiplier = 2f },
            new ChangeMouseCommand { IsMousePositionChangeable = false },
            new ToggleControlsCommand { IsEnabled = true });

        Assert.Equal("Battle", GameAgent.Audio.MusicName);
        Assert.Equal(0.5f, GameAgent.Video.GetPlaybackDetails(2).Volume);
        Assert.True(GameAgent.SceneEngine.Current.UserInterfaceController.UserPictures.ContainsKey(3));
        Assert.Equal((800, 600), (GameAgent.Graphics.Resolution.Width, GameAgent.Graphics.Resolution.Height));
        Assert.True(GameAgent.Graphics.IsFullscreen);
        Assert.Equal(2f, GameAgent.UpdateTimeScalar);
        // Setting IsMousePositionChangeable to false shows up as a locked mouse position on the
        // input agent.
        Assert.True(GameAgent.Input.IsMousePositionLocked);
        Assert.True(GameAgent.DisableControls);
    }
}

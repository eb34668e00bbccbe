/*
 * Runs data, flow, video and battle speed commands through a started session and checks the
 * party's variables and switches afterwards. It covers several edge cases: operations given no
 * value, number text read under a comma-decimal culture, substrings that start past the end, local
 * and by-reference operands inside a called function, and changing a video that is missing or
 * already matches.
 */
using System.Globalization;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.DataManipulation.String;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;
using BELTEZA.Game.Shared.Models.Scripts.Commands.System;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Video;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Shared;

/// <summary>
/// Variable, switch, video and battle speed commands run by a script on the started program.
/// </summary>
public class CommandTests
{
    [Fact]
    public void TheDefaultValueZeroIsTheNumberZero()
    {
        using var game = new GameSession();
        game.Frames(1);

        // With no Value, the operand counts as the number 0. Add and Subtract therefore keep 10,
        // while Multiply gives 10 * 0 = 0.
        game.Run(
            new VariableCommand { Index = 1, Value = "10" },
            new VariableCommand { Index = 1, Operation = Operation.Add },
            new VariableCommand { Index = 2, Value = "10" },
            new VariableCommand { Index = 2, Operation = Operation.Subtract },
            new VariableCommand { Index = 3, Value = "10" },
            new VariableCommand { Index = 3, Operation = Operation.Multiply });

        // The range 1..4 covers variables 1, 2 and 3, compared as their stored text.
        Assert.Equal(new[] { "10", "10", "0" }, RPGAgent.Party.Variables[1..4].Select(variable => variable.Value));
    }

    [Fact]
    public void DecimalTextIsReadWithADotOnACommaDecimalMachine()
    {
        using var game = new GameSession();
        game.Frames(1);
        var culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator. Text with a dot must still be read as a
        // decimal here, whatever the current culture is.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // 1.5 + 0.25 = 1.75 is stored as dot text and also matched by the condition, which
            // turns switch 1 on. The random value is drawn between 1.5 and 2.5.
            game.Run(
                new VariableCommand { Index = 1, Value = "1.5" },
                new VariableCommand { Index = 1, Operation = Operation.Add, Value = "0.25" },
                new VariableCommand { Index = 2, RandomStart = "1.5", RandomEnd = "2.5" },
                new ConditionalCommand
                {
                    Conditions = { new GlobalVariableCondition { Index = 1, Operand = Operand.Equals, Value = "1.75" } },
                    SuccessCommands = { new SwitchCommand { Index = 1, Value = true } },
                },
                new ChangeBattleSpeedCommand { Multiplier = "1.5" });
        }
        finally
        {
            // Restoring the culture in finally means a failing command cannot leave the rest of
            // the run on de-DE.
            CultureInfo.CurrentCulture = culture;
        }

        Assert.Equal("1.75", RPGAgent.Party.Variables[1].Value);
        Assert.InRange(RPGAgent.Party.Variables[2].AsFloatingPoint, 1.5f, 2.5f);
        Assert.True(RPGAgent.Party.Switches[1]);
        Assert.Equal(1.5f, RPGAgent.BattleManager.UpdateTimeScalar);
    }

    [Fact]
    public void SubstringPastTheEndKeepsWhatIsLeft()
    {
        using var game = new GameSession();
        game.Frames(1);

        // A substring of abc starting at 2 with length 2 has only one character left, so it keeps
        // c. Starting at 5, past the end, keeps an empty string.
        game.Run(
            new VariableCommand { Index = 1, Value = "abc" },
            new VariableCommand { Index = 2, Value = "abc" },
            new VariableManipulationCommand
            {
                Target = new VariableOrValue { IsGlobalVariable = true, VariableIndex = 1 },
                Manipulator = new SubstringVariableManipulator { Index = 2, Length = 2 },
            },
            new VariableManipulationCommand
            {
                Target = new VariableOrValue { IsGlobalVariable = true, VariableIndex = 2 },
                Manipulator = new SubstringVariableManipulator { Index = 5 },
            });

        Assert.Equal(new[] { "c", "" }, RPGAgent.Party.Variables[1..3].Select(variable => variable.Value));
    }

    [Fact]
    public void LocalOperandsAndReferencesReachTheirOwnSwitchesAndVariables()
    {
        using var game = new GameSession();
        game.Frames(1);
        // In the function, output switch 0 (local 100) = local switch 0, which is off; local
        // variable 20 names global slot 3 for a switch and a variable set by reference.
        GameAgent.Database.Functions.Items.Add(new Function
        {
            OutputSwitchCount = 1,
            Script = new Script
            {
                Commands =
                {
                    new SwitchCommand { IsLocal = true, Index = 100, OperandLocalIndex = 0 },
                    new VariableCommand { IsLocal = true, Index = 20, Value = "3" },
                    new SwitchCommand { Index = 20, IsReference = true, IsReferenceLocal = true, Value = true },
                    new VariableCommand { Index = 20, IsReference = true, IsReferenceLocal = true, Value = "7" },
                },
            },
        });

        // Global switch 0 is on, which separates it from the function's local switch 0 that is
        // off. Switch 5 starts on, so the false output shows the copy really happened.
        game.Run(
            new SwitchCommand { Index = 0, Value = true },
            new SwitchCommand { Index = 5, Value = true },
            new CallFunctionCommand { OutputSwitches = { new SwitchOrValue { IsValue = false, IsGlobalSwitch = true, SwitchIndex = 5 } } });

        // The output switch copied the local false into global 5. The by-reference writes reached
        // global slot 3, named by local variable 20.
        Assert.False(RPGAgent.Party.Switches[5]);
        Assert.True(RPGAgent.Party.Switches[3]);
        Assert.Equal(7, RPGAgent.Party.Variables[3].AsInteger);
    }

    [Fact]
    public void ChangeVideoEndsWithoutAVideoAndKeepsThePlayedRectangle()
    {
        using var game = new GameSession();
        game.Frames(1);

        // Video 9 was never played, so the change ends at once even though it asks for a 100
        // duration.
        Assert.False(game.Run(new ChangeVideoCommand { ID = 9, IsXEnabled = true, AdjustmentDuration = 100 }).IsRunning);

        game.Run(new PlayVideoCommand { ID = 2, VideoFile = "Intro", X = 0.25f, Width = 0.5f, Height = 0.5f });
        var played = GameAgent.Video.GetPlaybackDetails(2).ScreenRectangle;
        // The change asks for the same rectangle the video already plays at, with no duration, so
        // it ends at once and the rectangle stays as played.
        var change = game.Run(new ChangeVideoCommand
        {
            ID = 2, X = 0.25f, Y = 0f, Width = 0.5f, Height = 0.5f,
            IsXEnabled = true, IsYEnabled = true, IsWidthEnabled = true, IsHeightEnabled = true,
        });

        Assert.False(change.IsRunning);
        Assert.Equal(played, GameAgent.Video.GetPlaybackDetails(2).ScreenRectangle);
    }
}

/*
 * Tests SceneScriptHandler running scripts against the global party, and tests the Variable value
 * type. UseParty and CreateScript are internal so that other test classes can reuse the same ten
 * switches and variables and the same sample script. Handlers are advanced by calling Update in a
 * loop capped at 100 frames of 16 ms, so a handler that never finishes fails an assertion instead
 * of hanging the test. One test runs conditions inside a full GameSession to see how a comparison
 * against a variable that does not exist is decided.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Agents;
using BELTEZA.Game.RPGCore.Models.Database;
using BELTEZA.Game.RPGCore.Models.Scripts.Conditions;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Shared;

public class ScriptHandlerTests
{
    /// <summary>
    /// Makes a new party the global data, as the core does, over a database whose globals are ten
    /// switches and ten variables holding "0".
    /// </summary>
    internal static IParty UseParty()
    {
        GameAgent.SetDatabase(new RPGDatabase
        {
            Globals = new Data
            {
                Switches = Enumerable.Range(0, 10).Select(i => new Switch { Index = i }).ToArray(),
                Variables = Enumerable.Range(0, 10).Select(i => new VariableDefinition { Index = i, Value = "0" }).ToArray(),
            },
        });
        var party = new Party();
        // Each call replaces GameAgent.GlobalData with a fresh party, so switches and variables
        // set by an earlier test never carry over. Callers read and write the returned party.
        GameAgent.GlobalData = party;
        return party;
    }

    /// <summary>
    /// Worked through, variable 0 is set to 2, then the loop from 1 to 3 adds 3 on each of its
    /// three passes, giving 2 + 9 = 11. The wait follows. The conditional then finds 11 and sets
    /// switch 1, leaving switch 2 false.
    /// </summary>
    internal static Script CreateScript() => new()
    {
        Commands =
        {
            new VariableCommand { Index = 0, Operation = Operation.Set, Value = "2" },
            new ForLoopCommand
            {
                Start = 1,
                End = 3,
                Increment = 1,
                Commands = { new VariableCommand { Index = 0, Operation = Operation.Add, Value = "3" } },
            },
            new WaitCommand { Duration = 0, IsBlockingInput = false },
            new ConditionalCommand
            {
                Conditions = { new GlobalVariableCondition { Index = 0, Operand = Operand.Equals, Value = "11" } },
                SuccessCommands = { new SwitchCommand { Index = 1, Value = true } },
                FailureCommands = { new SwitchCommand { Index = 2, Value = true } },
            },
        },
    };

    [Fact]
    public void ScriptChangesGlobalDataInOrderAndWaitsForBlockingCommands()
    {
        var data = UseParty();
        var handler = new SceneScriptHandler(null, null);

        handler.Execute(CreateScript());
        // The first loop stops as soon as the handler reaches the WaitCommand. That lets the test
        // look at the state between the loop and the conditional.
        for (var frame = 0; frame < 100 && handler.CurrentCommand is not WaitCommand && handler.IsRunning; frame++)
        {
            handler.Update(TimeSpan.FromMilliseconds(16), TimeSpan.Zero);
        }

        // At the wait the loop has already added its 3s, but the conditional has not run yet. So
        // the handler is still running and switch 1 is still false.
        Assert.Equal(11, data.Variables[0].AsInteger);
        Assert.True(handler.IsRunning);
        Assert.False(data.Switches[1]);

        // Further updates let the zero-length wait pass, run the conditional and end the script.
        for (var frame = 0; frame < 100 && handler.IsRunning; frame++)
        {
            handler.Update(TimeSpan.FromMilliseconds(16), TimeSpan.Zero);
        }

        Assert.False(handler.IsRunning);
        Assert.True(data.Switches[1]);
        Assert.False(data.Switches[2]);
    }

    [Fact]
    public void BreakEndsTheScriptAndDeferredScriptsStartOnUpdate()
    {
        var data = UseParty();
        var handler = new SceneScriptHandler(null, null);
        var script = new Script
        {
            Commands =
            {
                new SwitchCommand { Index = 0, Value = true },
                new BreakCommand(),
                new SwitchCommand { Index = 1, Value = true },
            },
        };

        // DeferExecute marks the handler as running but does not run any command. Switch 0 stays
        // false until the first Update.
        handler.DeferExecute(script);
        Assert.True(handler.IsRunning);
        Assert.False(data.Switches[0]);

        for (var frame = 0; frame < 100 && handler.IsRunning; frame++)
        {
            handler.Update(TimeSpan.FromMilliseconds(16), TimeSpan.Zero);
        }

        // The break ends the script after the first command, so the third command never sets
        // switch 1.
        Assert.True(data.Switches[0]);
        Assert.False(data.Switches[1]);
    }

    [Fact]
    public void ComparisonWithAMissingVariableIsFalse()
    {
        using var game = new GameSession();
        game.Frames(1);
        // Each condition compares with index 99999, far past the ten defined variables. For each
        // one, either the global or the local comparison index is used, against both variable and
        // money conditions.
        Condition[] conditions =
        {
            new GlobalVariableCondition { Index = 1, Operand = Operand.DoesNotEqual, Value = "1", ComparisonGlobalVariableIndex = 99999 },
            new GlobalVariableCondition { Index = 1, Operand = Operand.DoesNotEqual, Value = "1", ComparisonLocalVariableIndex = 99999 },
            new MoneyCondition { Operand = Operand.DoesNotEqual, Value = 1, ComparisonGlobalVariableIndex = 99999 },
            new MoneyCondition { Operand = Operand.DoesNotEqual, Value = 1, ComparisonLocalVariableIndex = 99999 },
        };

        // The condition's position chooses the switch that its failure branch sets. Each of
        // switches 0 to 3 therefore records that its condition was judged false, even with the
        // DoesNotEqual operand.
        game.Run(conditions.Select((condition, index) => (Command)new ConditionalCommand
        {
            Conditions = { condition },
            FailureCommands = { new SwitchCommand { Index = index, Value = true } },
        }).ToArray());

        Assert.Equal(new[] { true, true, true, true }, RPGAgent.Party.Switches[0..4]);
    }

    [Fact]
    public void VariableKeepsIntegersIntegerAndReadsTextAsNumbers()
    {
        var variable = new Variable { Value = "7" };

        // Dividing the integer 7 by 2 truncates to "3", and the value stays an integer.
        variable.Divide(2);
        Assert.Equal("3", variable.Value);
        Assert.True(variable.IsInteger);

        // Adding a fraction turns the value into a floating-point number: 3 + 0.5 = 3.5.
        variable.Add(0.5f);
        Assert.True(variable.IsFloatingPoint);
        Assert.Equal(3.5f, variable.AsFloatingPoint);

        variable.Set("text");
        // Text that is not a number reads as 0 when asked for an integer.
        Assert.Equal(0, variable.AsInteger);
    }
}

/*
 * Checks that a game's own virtual key mapping, added to the database after start-up, runs its
 * enter script on a key press and its exit script on release. The input lines press right after a
 * short wait and release it later. LoadGameControls must follow the database swap for the mapping
 * to take effect, and the frame counts are matched to the waits in the input.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Database.System;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using Xunit;

namespace BELTEZA.Game.Tests.Program;

public class VirtualKeyTests
{
    [Fact]
    public void PressingAMappedKeyRunsItsEnterScriptAndReleasingItRunsItsExitScript()
    {
        using var game = new GameSession("wait 3\nright\nwait 3\n");
        game.Frames(1);

        // A game's own mappings follow the seven built-in ones (IDs -7..-1) and are found at
        // index ID + 7; this one shares the right arrow key (39) with the built-in Right.
        var keys = VirtualKeyMappingDatabase.GetDefault();
        keys.Items.Add(new VirtualKeyMapping
        {
            ID = 0,
            Mapping = { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 39 } },
            EnterScript = new Script { Commands = { new SwitchCommand { Index = 5, Value = true } } },
            ExitScript = new Script { Commands = { new VariableCommand { Index = 5, Operation = Operation.Add, Value = "1" } } },
        });
        GameAgent.Database.VirtualKeyMapping = keys;
        GameAgent.LoadGameControls();

        // Still inside the opening wait, so the key is not yet pressed.
        game.Frames(2);
        Assert.False(RPGAgent.Party.Switches[5]);

        // Covers both press and release: the enter script set switch 5 and the exit script added 1
        // to variable 5.
        game.Frames(4);
        Assert.True(RPGAgent.Party.Switches[5]);
        Assert.Equal(1, RPGAgent.Party.Variables[5].AsInteger);
    }
}

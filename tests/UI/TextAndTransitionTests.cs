/*
 * Checks that the text parser replaces global-variable tags, and that a scene fade finishes only
 * after its duration, calling its completion action once.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Parsers;
using BELTEZA.Game.Shared.Models.Transitions.Scene;
using Xunit;

namespace BELTEZA.Game.Tests.UI;

public class TextAndTransitionTests
{
    [Fact]
    public void TextParserReadsGlobalVariables()
    {
        UiHost.Start(string.Empty);
        GameAgent.GlobalData.Variables[2].Set("50");
        var parser = GameAgent.Composer.GetSingleton<ITextParser>();

        // A tag the parser does not know is left in the text as written.
        Assert.Equal("Gold: 50 <unknown=1>", parser.Parse("Gold: <global=2> <unknown=1>", null));

        GameAgent.GlobalData.Variables[2].Set("7");
        // The tag name is matched without regard to case, and the current value is read on each
        // parse.
        Assert.Equal("Gold: 7", parser.Parse("Gold: <GLOBAL=2>", null));
    }

    [Fact]
    public void FadeFinishesAfterItsDurationAndRunsItsCompletionActionOnce()
    {
        UiHost.Start(string.Empty);
        var completions = 0;
        var fade = new FadeOutSceneTransition { Duration = TimeSpan.FromMilliseconds(100), CompletionAction = () => completions++ };

        // As a scene starts a queued transition, then updates and draws it each frame.
        fade.Update(TimeSpan.Zero, TimeSpan.Zero);
        // Six frame intervals of updating and rendering are not enough for the 100 ms fade to
        // finish, and the completion has not run yet.
        for (var frame = 0; frame < 6; frame++)
        {
            fade.Update(UiHost.Interval, TimeSpan.Zero);
            fade.Render();
        }

        Assert.False(fade.IsFinished);
        Assert.Equal(0, completions);

        fade.Update(UiHost.Interval, TimeSpan.Zero);
        fade.Update(UiHost.Interval, TimeSpan.Zero);

        // Two more updates finish the fade, and the completion action has run exactly once.
        Assert.True(fade.IsFinished);
        Assert.Equal(1, completions);
    }
}

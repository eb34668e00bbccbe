/*
 * Checks that message boxes and dialogue options work together with SceneScriptHandler. Each of
 * them stays the handler's current command and holds back the commands after it until a key closes
 * it. A switch set after the blocking command shows whether the script went on. One test measures
 * where message text is drawn to check the offset.
 */
using BELTEZA.Game.Host;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Message;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Message;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using BELTEZA.Game.Tests.Maps;
using DialogueOptionsCommand = BELTEZA.Game.RPGCore.Models.Scripts.Commands.Message.DialogueOptionsCommand;
using Xunit;

namespace BELTEZA.Game.Tests.UI;

public class MessageTests
{
    [Fact]
    public void StaticMessageBlocksTheScriptUntilConfirmClosesTheBox()
    {
        var text = new TextUserInterfaceElement();
        // MessageElementID points the box at the text element that displays the message body.
        var definition = new UserInterface { UserInterfaceType = new MessageBoxType { MessageElementID = text.ID }, Elements = { text } };
        UiHost.Start("wait 5\nconfirm\n", definition);
        var handler = new SceneScriptHandler(GameAgent.SceneEngine.Current, null);
        var message = new StaticMessageCommand { UserInterfaceID = definition.ID, Body = "Hello" };

        handler.Execute(new Script { Commands = { message, new SwitchCommand { Index = 1, Value = true } } });
        // After the five waited frames, the box is open with the body as its spans. The handler is
        // still on the message, so switch 1 has not been set.
        UiHost.RunFrames(5, handler);

        var box = Assert.IsAssignableFrom<IMessageBoxInstance>(Assert.Single(UiHost.Controller.RegisteredUserInterfaces));
        Assert.Equal("Hello", string.Concat(box.MessageSpans.Select(span => span.Text)));
        Assert.Same(message, handler.CurrentCommand);
        Assert.False(GameAgent.GlobalData.Switches[1]);

        // Confirm closes the box, and the script goes on to set switch 1 and then ends.
        UiHost.RunFrames(3, handler);

        Assert.Empty(UiHost.Controller.RegisteredUserInterfaces);
        Assert.True(GameAgent.GlobalData.Switches[1]);
        Assert.False(handler.IsRunning);
    }

    [Fact]
    public void AMessagesOffsetMovesItsBoxByThatManyPixels()
    {
        using var game = NewGame.Begin();
        var box = GameAgent.Database.UserInterfaces.Items.First(ui => ui.UserInterfaceType is MessageBoxType).ID;
        // Runs one message in its own handler for three frames. It returns the destination of the
        // only draw whose source is the body text, and Single fails if that text is drawn more or
        // less than once.
        Rectangle2D Shown(StaticMessageCommand message)
        {
            var handler = new SceneScriptHandler(NewGame.Scene, NewGame.Scene);
            handler.Execute(new Script { Commands = { message } });
            game.Frames(3, handler);
            return ((GraphicsAgent)GameAgent.Graphics).Drawn.Single(draw => draw.Source == message.Body).Destination;
        }

        var plain = Shown(new StaticMessageCommand { UserInterfaceID = box, Body = "Plain" });
        var moved = Shown(new StaticMessageCommand { UserInterfaceID = box, Body = "Moved", Offset = new Point2D(30, 20) });
        // An offset of (30, 20) moves the drawn text by exactly 30 pixels right and 20 down from
        // the plain position.
        Assert.Equal(plain.Translate(30, 20), moved);
    }

    [Fact]
    public void DialogueOptionsRunTheChosenOptionsCommands()
    {
        UiHost.Start("down\nconfirm\n");
        var handler = new SceneScriptHandler(GameAgent.SceneEngine.Current, null);
        var dialogue = new DialogueOptionsCommand();
        dialogue.Options.Add(new OptionCommandSet { Name = "Yes", Commands = { new SwitchCommand { Index = 1, Value = true } } });
        dialogue.Options.Add(new OptionCommandSet { Name = "No", Commands = { new SwitchCommand { Index = 2, Value = true } } });

        handler.Execute(new Script { Commands = { dialogue, new SwitchCommand { Index = 3, Value = true } } });
        // Execute registers the dialogue at once, before any frame is run.
        Assert.IsAssignableFrom<IDialogueInstance>(Assert.Single(UiHost.Controller.RegisteredUserInterfaces));

        UiHost.RunFrames(5, handler);

        Assert.False(GameAgent.GlobalData.Switches[1]);
        // Down moves the choice to "No", so confirm runs only its commands. The script then
        // continues to switch 3 and ends.
        Assert.True(GameAgent.GlobalData.Switches[2]);
        Assert.True(GameAgent.GlobalData.Switches[3]);
        Assert.Empty(UiHost.Controller.RegisteredUserInterfaces);
        Assert.False(handler.IsRunning);
    }
}

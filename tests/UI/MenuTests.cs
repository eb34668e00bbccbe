/*
 * Drives a cancelable menu with two list items through UiHost with scripted key input. Each item's
 * script sets its own switch, so the switches show which item, if any, was chosen.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using Xunit;

namespace BELTEZA.Game.Tests.UI;

public class MenuTests
{
    /// <summary>
    /// UiHost.Start gets the input and the definition. The instance is then generated from that
    /// same definition and registered by hand before any frame runs.
    /// </summary>
    private static IUserInterface OpenMenu(string input)
    {
        var list = new ListUserInterfaceElement();
        list.Items.Add(new ListItem { Text = "First", ExecuteScript = new Script { Commands = { new SwitchCommand { Index = 1, Value = true } } } });
        list.Items.Add(new ListItem { Text = "Second", ExecuteScript = new Script { Commands = { new SwitchCommand { Index = 2, Value = true } } } });
        var definition = new UserInterface { UserInterfaceType = new MenuType { IsCancelable = true }, Elements = { list } };

        UiHost.Start(input, definition);
        var menu = definition.GenerateInstance();
        UiHost.Controller.Register(menu);
        return menu;
    }

    [Fact]
    public void DownThenConfirmRunsTheSecondItemsScript()
    {
        var menu = OpenMenu("down\nconfirm\n");

        // Four frames are enough for the down key and the confirm key to act.
        UiHost.RunFrames(4);

        Assert.IsAssignableFrom<IMenuInstance>(menu);
        Assert.False(GameAgent.GlobalData.Switches[1]);
        Assert.True(GameAgent.GlobalData.Switches[2]);
        // Confirming runs the item's script but does not close the menu.
        Assert.Contains(menu, UiHost.Controller.RegisteredUserInterfaces);
    }

    [Fact]
    public void CancelClosesACancelableMenu()
    {
        var menu = OpenMenu("wait 2\ncancel\n");

        // During the two waited frames the menu stays open.
        UiHost.RunFrames(2);
        Assert.Contains(menu, UiHost.Controller.RegisteredUserInterfaces);

        UiHost.RunFrames(3);
        // Within three more frames the cancel closes the menu, and neither item's script has run.
        Assert.DoesNotContain(menu, UiHost.Controller.RegisteredUserInterfaces);
        Assert.False(GameAgent.GlobalData.Switches[1] || GameAgent.GlobalData.Switches[2]);
    }
}

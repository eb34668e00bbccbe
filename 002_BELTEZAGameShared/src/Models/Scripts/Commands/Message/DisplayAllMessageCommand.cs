/*
 * Asks every registered user interface of the current scene that is a message box to display all
 * of its messages. It does nothing when no scene is current, and interfaces that are not message
 * boxes are skipped.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Message;

[JsonTypeRegistry(typeof(DisplayAllMessageCommand), typeof(Command))]
public class DisplayAllMessageCommand : MessageCommand, ISystemCommand
{
    public override string HelpTopic => "Commands/Display All Messages";

    public override string Name => "Display All Messages";

    public override int SortOrder => DisplayAllMessageCommandOrder;

    public override void Execute(object parameter)
    {
        // The loop walks RegisteredUserInterfaces by index, reading the current scene again on
        // each pass.
        if (GameAgent.SceneEngine.Current != null)
            for (var i = 0; i < GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count; i++)
            {
                var userInterface = GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[i];

                // Only interfaces that implement IMessageBoxInstance respond here.
                if (userInterface is IMessageBoxInstance messageBox) messageBox.DisplayAll();
            }
    }
}

/*
 * Opens the menu assigned to the current map scene. It looks up the scene's MenuID in the
 * user-interface database, creates a fresh instance from that entry, and registers the instance
 * with the active scene's user-interface controller.
 */
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.MainMenu;

[JsonTypeRegistry(typeof(OpenMainMenuCommand), typeof(Command))]
public class OpenMainMenuCommand : MainMenuCommand, ISystemCommand
{
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Open Main Menu";

    [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Open Main Menu";

    [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => OpenMainMenuCommandOrder;

  public override void Execute(object parameter)
    {
        // Nothing happens when no map scene is found or when MenuID has no database entry.
        var current = GameAgent.SceneEngine.Find<ISceneMap>();

        if (current != null)
        {
        var userInterface = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(current.MenuID);

        if (userInterface != null)
            {
            // A new instance is generated on every call, and the database entry itself is not
            // registered. The menu sound plays before the instance is registered.
            IUserInterface newInstance = userInterface.GenerateInstance();
            GameAgent.Audio.PlayMenu();
            GameAgent.SceneEngine.Current.UserInterfaceController.Register(newInstance);
            }
        }
    }
}

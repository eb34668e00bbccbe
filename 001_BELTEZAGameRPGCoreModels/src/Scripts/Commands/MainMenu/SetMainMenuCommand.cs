/*
 * Changes which menu the current map scene opens by writing the stored MenuID onto that scene.
 * OpenMainMenuCommand reads the same scene field when it opens the menu.
 */
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.RPGCore.Models.Scenes;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.MainMenu;

[JsonTypeRegistry(typeof(SetMainMenuCommand), typeof(Command))]
public class SetMainMenuCommand : MainMenuCommand, ISystemCommand
{
  private Guid menuID;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Toggle Main Menu Lock";

    /// <summary>
    /// Saved with the command and assigned through UpdateProperty. Any Guid is accepted here; an ID
    /// with no user-interface entry makes OpenMainMenuCommand do nothing.
    /// </summary>
    public Guid MenuID
    {
        get => menuID;
        set => UpdateProperty(ref menuID, value);
    }

    [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Change Main Menu";

    [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => SetMainMenuCommandOrder;

  public override void Execute(object parameter)
    {
        var current = GameAgent.SceneEngine.Find<ISceneMap>();

        if (current != null)
        {
            current.MenuID = MenuID;
        }
    }
}

/*
 * Locks or unlocks the main menu on the current map scene. It evaluates a switch-or-value and
 * stores the result in the scene's IsMenuEnabled flag.
 */
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.MainMenu;

[JsonTypeRegistry(typeof(ToggleMainMenuCommand), typeof(Command))]
public class ToggleMainMenuCommand : MainMenuCommand, ISystemCommand
{
  /// <summary>
  /// Defaults to true, so a newly added command enables the menu until it is configured otherwise.
  /// </summary>
  private SwitchOrValue isEnabled = true;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Toggle Main Menu Lock";

    public SwitchOrValue IsEnabled
    {
        get => isEnabled;
        set => UpdateProperty(ref isEnabled, value);
    }

    [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Toggle Main Menu Lock";

    [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => ToggleMainMenuCommandOrder;

  public override void Execute(object parameter)
    {
        var current = GameAgent.SceneEngine.Find<ISceneMap>();

        if (current != null)
        {
            // The local switches come from the parameter when it is an ILocalDataSource; otherwise
            // null is passed for the local set.
            current.IsMenuEnabled = IsEnabled.Evaluate((parameter as ILocalDataSource)?.Switches, GameAgent.GlobalData.Switches);
        }
    }
}

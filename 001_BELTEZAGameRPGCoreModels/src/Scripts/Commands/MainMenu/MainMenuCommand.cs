/*
 * Shared base for the main-menu script commands: it fixes their category, editor color and group
 * order, and keeps the sort-order constants that each subclass returns from its own SortOrder.
 */
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.MainMenu;

public abstract class MainMenuCommand : RPGCommand
{
  /// <summary>
  /// Sort positions inside the main-menu group. The toggle, open and set commands read these, so
  /// changing one reorders them in the editor list.
  /// </summary>
  protected int ToggleMainMenuCommandOrder = 3;
  protected int OpenMainMenuCommandOrder = 4;
  protected int SetMainMenuCommandOrder = 5;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Category => MainMenuGroup;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override Color EditorColor { get; } = new(198, 255, 0);

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int GroupOrder => MainMenuGroupOrder;
}

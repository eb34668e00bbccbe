/*
 * Sets or clears a colour tint on the current scene. When IsTinting is true, TintColor is written
 * to the scene's Tint; otherwise Tint is set to null, removing any tint.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(TintScreenCommand), typeof(Command))]
public class TintScreenCommand : AnimationCommand
  , ISystemCommand
{
  /// <summary>
  /// Has no initializer, so it holds the default Color value until set.
  /// </summary>
  private Color tintColor;

  private bool isTinting =
    false;



  public bool IsTinting
  {
    get
    {
      return this.isTinting;
    }
    set
    {
      this.UpdateProperty(ref this.isTinting, value);
    }
  }

  public Color TintColor
  {
    get
    {
      return this.tintColor;
    }
    set
    {
      this.UpdateProperty(ref this.tintColor, value);
    }
  }



  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Tint Screen";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Tint Screen";

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => 20;

  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string SubCategory => "Screen";



  public override void Execute(
    object parameter
  )
  {
    if (this.IsTinting == true)
    {
      // Reads the field directly rather than the property; both return the same value.
      GameAgent.SceneEngine.Current.Tint =
        tintColor;
    }
    else
    {
      // TintColor is ignored here, so a command with IsTinting false clears the tint whatever
      // colour it stores.
      GameAgent.SceneEngine.Current.Tint =
        null;
    }
  }
}

/*
 * Removes every user picture from the current scene's interface controller, and the static
 * pictures as well when IncludeStatic is set. The keys are copied into a list before the loop, so
 * unregistering happens while iterating a separate list rather than the dictionary's own key
 * collection. With no current scene or controller, the count checks compare null with zero, which
 * is false, so nothing runs.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Agents;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Picture
{
  using static Newtonsoft.Json.JsonConvert;

  [JsonTypeRegistry(typeof(ClearPicturesCommand), typeof(Command))]
  public class ClearPicturesCommand : PictureCommand, ISystemCommand
  {
    private bool includeStatic;
    public bool IncludeStatic
    {
      get => includeStatic;
      set => UpdateProperty(ref includeStatic, value);
    }

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Clear Pictures";

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Clear Pictures";

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => ClearPicturesOrder;

    #region Methods

    public override void Execute(object parameter)
    {
      if (GameAgent.SceneEngine.Current?.UserInterfaceController?.UserPictures.Count > 0)
      {
        var ids = new List<int>(GameAgent.SceneEngine.Current.UserInterfaceController.UserPictures.Keys);
        foreach (var id in ids)
        {
          GameAgent.SceneEngine.Current.UserInterfaceController.UnregisterUserPicture(id);
        }
      }

      // Static pictures are removed only when this flag is on, and they use the same
      // UnregisterUserPicture call as regular pictures.
      if (IncludeStatic)
      {
        if (GameAgent.SceneEngine.Current?.UserInterfaceController?.StaticUserPictures.Count > 0)
        {
          var ids = new List<int>(GameAgent.SceneEngine.Current.UserInterfaceController.StaticUserPictures.Keys);
          foreach (var id in ids)
          {
            GameAgent.SceneEngine.Current.UserInterfaceController.UnregisterUserPicture(id);
          }
        }
      }
    }
    #endregion Methods
  }
}

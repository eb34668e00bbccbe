/*
 * Removes the single user picture whose evaluated ID matches. The ID is resolved against the
 * parameter's local variables when the parameter is an ILocalDataSource, and otherwise against
 * global variables only. If there is no current scene or interface controller, the call is
 * skipped.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Picture
{
  using static Newtonsoft.Json.JsonConvert;

  [JsonTypeRegistry(typeof(HidePictureCommand), typeof(Command))]
  public class HidePictureCommand : PictureCommand, ISystemCommand
  {
    #region Properties

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Hide Picture";

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Hide Picture";

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => HidePictureOrder;

    #endregion Properties

    #region Methods

    public override void Execute(object parameter)
    {
      var id = ID.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
      GameAgent.SceneEngine.Current?.UserInterfaceController?.UnregisterUserPicture(id);
    }

    #endregion Methods
  }
}

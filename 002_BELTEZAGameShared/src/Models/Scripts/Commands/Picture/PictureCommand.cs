/*
 * Holds the members shared by the show, change, hide and clear picture commands: their editor
 * category, group and sort order, editor color, and a picture ID evaluated from a variable or a
 * fixed value. GetUserPicture returns the registered picture for that ID, or null when there is no
 * current scene or controller or when no picture has that ID.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Picture
{
  using static Newtonsoft.Json.JsonConvert;

  public abstract class PictureCommand : Command
  {
    protected const string PictureGroup = "Picture";
    protected const int PictureGroupOrder = 94;
    /// <summary>
    /// Order within the picture group: show, change, hide, then clear.
    /// </summary>
    protected const int ShowPictureOrder = 0;
    protected const int ChangePictureOrder = 1;
    protected const int HidePictureOrder = 2;
    protected const int ClearPicturesOrder = 3;

    private VariableOrValue id = 0;
    public VariableOrValue ID
    {
      get => id;
      set => UpdateProperty(ref id, value);
    }

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string Category => PictureGroup;

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override int GroupOrder => PictureGroupOrder;

    [JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override Color EditorColor { get; } = new Color(0xAE, 0xEA, 0x00);

    protected int GetID(Variable[] localVariables) => ID.EvaluateInteger(localVariables, GameAgent.GlobalData.Variables);

    /// <summary>
    /// Evaluates the ID twice, once for the key check and once for the lookup, so both calls must
    /// use the same local variables.
    /// </summary>
    protected UserPicture GetUserPicture(Variable[] localVariables) => GameAgent.SceneEngine.Current?.UserInterfaceController?.UserPictures.ContainsKey(GetID(localVariables)) ?? false ? GameAgent.SceneEngine.Current?.UserInterfaceController?.UserPictures[GetID(localVariables)] : null;
  }
}

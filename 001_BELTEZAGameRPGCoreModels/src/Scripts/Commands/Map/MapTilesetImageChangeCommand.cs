/*
 * Changes textures on the current map's renderer. In whole-tileset mode it switches the tileset
 * textures to the one picked by an evaluated index. In slot mode it computes a slot number from
 * SlotType and Index, and gives that single slot the texture named by SlotSource. IsTileset and
 * IsTilesetSlot are two views of one stored flag.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapTilesetImageChangeCommand), typeof(Command))]
public class MapTilesetImageChangeCommand : MapCommand, ISystemCommand
{
  private bool isTileset = true;
  private BELTEZA.Game.Shared.Models.Natives.VariableOrValue index = 0;
  private BELTEZA.Game.Shared.Models.Natives.VariableOrValue slotSource = string.Empty;
  private TilesetSlotType slotType = TilesetSlotType.Flat;

  [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Change Tileset Image";

    public BELTEZA.Game.Shared.Models.Natives.VariableOrValue Index
  {
    get => index;
    set => UpdateProperty(ref index, value);
  }

  public bool IsTileset
  {
    get => isTileset;
    set => UpdateProperty(ref isTileset, value, [nameof(IsTilesetSlot)]);
  }

  /// <summary>
  /// Inverse of IsTileset. Setting it goes through IsTileset, whose UpdateProperty call also names
  /// this property.
  /// </summary>
  public bool IsTilesetSlot
  {
    get => !isTileset;
    set => IsTileset = !value;
  }

  [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name => "Change Tileset Image";

  [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder => MapTilesetImageChangeCommandOrder;

  public BELTEZA.Game.Shared.Models.Natives.VariableOrValue SlotSource
  {
    get => slotSource;
    set => UpdateProperty(ref slotSource, value);
  }

  public TilesetSlotType SlotType
  {
    get => slotType;
    set => UpdateProperty(ref slotType, value);
  }

  public override void Execute(object parameter)
  {
    var current = GameAgent.SceneEngine.Find<ISceneMapRendering>();

    if (current?.MapRenderAgent != null)
    {
      if (IsTileset)
      {
        current.MapRenderAgent.ChangeTilesetTextures(Index.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
      }
      else
      {
        // Slot numbering: Terraforming gives 3 to 5, Structure gives 6 to 8, and Flat always gives
        // 9, because Flat keeps slot 0 and ignores Index. Example: Structure with Index evaluating
        // to 7 clamps to 2, then adds 6, giving slot 8.
        int slot = 0;
        if (SlotType != TilesetSlotType.Flat)
        {
          slot = MathAgent.Clamp(Index.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), 0, 2);
        }

        switch (SlotType)
        {
          case TilesetSlotType.Terraforming:
            slot += 3;
            break;
          case TilesetSlotType.Structure:
            slot += 6;
            break;
          case TilesetSlotType.Flat:
            slot += 9;
            break;
        }

        // SlotSource is evaluated as a string against the local and global variable sets. In slot
        // mode, Index only chooses the sub-slot.
        current.MapRenderAgent.ChangeTilesetTexture(slot, SlotSource?.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
      }
    }
  }
}

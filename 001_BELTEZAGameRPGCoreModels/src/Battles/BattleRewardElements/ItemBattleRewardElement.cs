/*
 * Battle reward that grants an item. Execute changes the inventory count of the item at Index by
 * Quantity, then appends the database item to the battle summary once for each unit the inventory
 * call reports as obtained.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements;

[JsonTypeRegistry(
    typeof(ItemBattleRewardElement),
    typeof(BattleRewardElement)
)]
public class ItemBattleRewardElement : BattleRewardElement
{
    public int Index
    {
        get => index;
        set => UpdateProperty(ref index, value);
    }

    public bool IsInstanced
    {
        get => isInstanced;
        set => UpdateProperty(ref isInstanced, value);
    }

    public int Quantity
    {
        get => quantity;
        set => UpdateProperty(ref quantity, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Item";

    public override void Execute()
    {
        var amountObtained = RPGAgent.InventoryManager.ChangeItemQuantity(Index, Quantity, IsInstanced, false);
        var item = RPGAgent.Database.Items.GetValueAtIndexOrDefault(Index);
        // An index with no database entry still changes the inventory but adds nothing to the
        // summary.
        for (int i = 0; item is not null && i < amountObtained; i++)
        {
            RPGAgent.BattleManager.BattleSummary.Items.Add(item);
        }
    }


    /// <summary>
    /// A new reward grants one item unless Quantity is set.
    /// </summary>
    private int quantity = 1;
    private int index;
    private bool isInstanced;
}

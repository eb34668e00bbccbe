using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.Shared.Models;

using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Items;

/// <summary>
/// Represents the inventory system holding items and slots.
/// </summary>
public class Inventory : Observable
{
    /// <summary>
    /// Gets or sets the optional maximum weight of the inventory.
    /// </summary>
    public int? MaximumWeight { get; set; }

    /// <summary>
    /// Gets or sets the list of inventory slots.
    /// </summary>
    public List<InventorySlot> Slots { get; set; } = [];

    /// <summary>
    /// Gets the total weight of all items in the inventory.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Weight
    {
        get
        {
            // Recomputed on every read by walking every item of every slot. Nothing is cached.
            var result = 0;
            for (var i = 0; i < this.Slots.Count; i++)
            {
                result += this.Slots[i].StackedWeight;
            }

            return result;
        }
    }

    /// <summary>
    /// Finds an item by its unique identifier within the inventory.
    /// </summary>
    public ItemBase? Find(Guid uniqueID)
    {
        for (var i = 0; i < this.Slots.Count; i++)
        {
            // If a slot or its Items is null, the comparison against null is false, so that slot
            // is skipped.
            for (var j = 0; j < this.Slots[i]?.Items?.Count; j++)
            {
                if (this.Slots[i].Items[j].UniqueID == uniqueID)
                {
                    return this.Slots[i].Items[j];
                }
            }
        }

        // Null when no item has the ID, including for an empty inventory. Only the first match is
        // returned.
        return default;
    }

    /// <summary>
    /// Changes the contents of the inventory into an inventory state.
    /// </summary>
    public InventoryState ToState()
    {
        var state = new InventoryState();
        state.MaximumWeight = this.MaximumWeight;
        // Cleared so the state holds exactly this inventory's slots, in the same order.
        state.Slots.Clear();
        for (var i = 0; i < this.Slots.Count; i++)
        {
            state.Slots.Add(this.Slots[i].ToState());
        }

        return state;
    }
}

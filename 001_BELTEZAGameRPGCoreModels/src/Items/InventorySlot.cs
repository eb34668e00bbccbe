using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Items;

/// <summary>
/// Represents a stack of the same type of items in inventory.
/// </summary>
public class InventorySlot :
    Observable,
    IUniqueID
{
    /// <summary>
    /// Exposed read-only, so removal goes through Remove, which unequips gear before dropping it.
    /// </summary>
    private List<ItemBase> items = [];

    private int? maximumStacked;

    /// <summary>
    /// Initializes a new instance of the <see cref="InventorySlot"/> class.
    /// </summary>
    public InventorySlot()
    {
        this.UniqueID = Guid.NewGuid();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InventorySlot"/> class.
    /// </summary>
    public InventorySlot(params ItemBase[] items) : this()
    {
        // The items are appended as given. There is no check that they share one type or fit
        // MaximumStacked.
        this.items.AddRange(items);
    }

    /// <summary>
    /// Gets the list of items in the slot.
    /// </summary>
    public IReadOnlyList<ItemBase> Items
    {
        get => this.items;
        set
        {
            // Assigning its own list must be a no-op. Clearing first would otherwise empty the
            // source before copying it.
            if (this.items == value) return;
            this.items.Clear();
            this.items.AddRange(value);
        }
    }

    /// <summary>
    /// Gets or sets the unique identifier of the slot.
    /// </summary>
    public Guid UniqueID { get; set; }

    /// <summary>
    /// Gets the maximum number of items that can be stacked.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int MaximumStacked
    {
        get
        {
            // Taken from the first item on the first read and kept afterwards. The slot must hold
            // an item at that point, and later changes to the stack do not update it.
            if (!this.maximumStacked.HasValue)
            {
                this.maximumStacked = this.ItemBase.Maximum;
            }

            return this.maximumStacked.Value;
        }
    }

    /// <summary>
    /// Gets the battler model for equipment items.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? BattlerModel => this.IsEquipment ? (this.ItemBase as Equipment)?.BattlerModel : default;

    /// <summary>
    /// Gets the character model for equipment items.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? CharacterModel => this.IsEquipment ? (this.ItemBase as Equipment)?.CharacterModel : default;

    /// <summary>
    /// Gets the count of items in the inventory slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Count => this.items.Count > 0 ? this.items.Count.ToString() : string.Empty;

    /// <summary>
    /// Gets the description of the items in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Description => this.ItemBase?.Description ?? string.Empty;

    /// <summary>
    /// Gets the count of equipped items in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int EquippedCount
    {
        get
        {
            // For non-equipment, both this and UnequippedCount return the full item count.
            if (this.IsEquipment)
            {
                var result = 0;
                for (var i = 0; i < this.items.Count; i++)
                {
                    if (this.items[i] is Equipment equipment
                        && equipment.IsEquipped)
                    {
                        result++;
                    }
                }

                return result;
            }
            else return this.items.Count;
        }
    }

    /// <summary>
    /// Gets the icon index of the item in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Icon => this.ItemBase?.Icon ?? -1;

    /// <summary>
    /// Gets the icon model of the item in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? IconModel => this.ItemBase?.IconModel;

    /// <summary>
    /// Gets the index of this slot in the container.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Index => RPGAgent.Party.Inventory.Slots.IndexOf(this);

    /// <summary>
    /// Determines if this inventory slot holds no items.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsEmpty => !(this.items?.Count > 0);

    /// <summary>
    /// Determines if the item in this slot is an equipment.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsEquipment => this.ItemBase is Equipment;

    /// <summary>
    /// Determines if the item in this slot is an item.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsItem => this.ItemBase is Item;

    /// <summary>
    /// Gets the base item from this slot that has been prioritized by sorting.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public ItemBase? ItemBase => this.items.OptimizedFirstOrDefault();

    /// <summary>
    /// Determines if the item in this slot is able to be used in battle.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsUseableInBattle => this.ItemBase is Item item && item.IsUsedInBattle;

    /// <summary>
    /// Determines if the item in this slot is able to be used in a menu.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsUseableInMenu => this.ItemBase is Item item && item.IsUsedInMenu;

    /// <summary>
    /// Gets the item type of the item in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int ItemType => this.ItemBase?.ItemType ?? -1;

    /// <summary>
    /// Gets the weight of the items in this stack.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int ItemWeight => this.ItemBase?.Weight ?? 0;

    /// <summary>
    /// Gets the maximum number of slots available in the inventory.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int MaximumSlots => RPGAgent.Database.System.Inventory.MaximumInventorySlots ?? int.MaxValue;

    /// <summary>
    /// Gets the name of the item in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Name => this.ItemBase?.Name ?? string.Empty;

    /// <summary>
    /// Gets the portrait model for equipment items.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? PortraitModel => this.IsEquipment ? (this.ItemBase as Equipment)?.PortraitModel : default;

    /// <summary>
    /// Gets the index of the reference item in the database.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int ReferenceIndex => this.IsEquipment ? this.ItemBase?.ReferenceEquipmentIndex ?? -1 : this.ItemBase?.ReferenceItemIndex ?? -1;

    /// <summary>
    /// Gets the slot number (one-based position of the index).
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int SlotPosition => this.Index + 1;

    /// <summary>
    /// Gets the stacked weight of all items in the slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int StackedWeight
    {
        get
        {
            // Items without a weight count as 0. Example: weights 2, 2 and unset sum to 4.
            // ItemWeight, by contrast, reads only the first item.
            var result = 0;
            for (var i = 0; i < this.items.Count; i++)
            {
                result += this.items[i].Weight.GetValueOrDefault();
            }

            return result;
        }
    }

    /// <summary>
    /// Gets the tags associated with the items in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Tags? Tags => this.ItemBase?.Tags;

    /// <summary>
    /// Gets the total weight of the inventory.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int TotalWeight => RPGAgent.Party.Inventory.Weight;

    /// <summary>
    /// Gets the count of unequipped items in this slot.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int UnequippedCount
    {
        get
        {
            if (this.IsEquipment)
            {
                var result = 0;
                for (var i = 0; i < this.items.Count; i++)
                {
                    if (this.items[i] is Equipment equipment
                        && !equipment.IsEquipped)
                    {
                        result++;
                    }
                }

                return result;
            }
            else return this.items.Count;
        }
    }

    /// <summary>
    /// Adds a new item to the end of the stack.
    /// </summary>
    public void Add(ItemBase item)
    {
        this.items.Add(item);
    }

    /// <summary>
    /// Removes an item from the stack, unequipping it first if it is equipped.
    /// </summary>
    public void Remove(ItemBase item)
    {
        // Unequipped before removal so no hero keeps a link to gear that has left the inventory.
        // If no party member holds the matching link, the item is removed without unequipping.
        if (item is Equipment equipment)
        {
            if (equipment.IsEquipped)
            {
                var found = false;
                // The search stops at the first link whose UniqueID matches, since a piece points
                // back to a single link.
                for (var heroIndex = 0; heroIndex < RPGAgent.Party.Members.Count && !found; heroIndex++)
                {
                    var hero = RPGAgent.Party.Members[heroIndex];
                    for (var equipmentLinkIndex = 0; equipmentLinkIndex < hero.Equipment.Count && !found; equipmentLinkIndex++)
                    {
                        var equipmentLink = hero.Equipment[equipmentLinkIndex];
                        if (equipmentLink.UniqueID == equipment.EquipmentLinkID)
                        {
                            RPGAgent.InventoryManager.Unequip(hero, equipment, true);
                            found = true;
                        }
                    }
                }
            }
        }

        // List removal takes out the first equal occurrence. An item not in the stack leaves it
        // unchanged.
        this.items.Remove(item);
    }

    /// <summary>
    /// Changes the state of this inventory slot.
    /// </summary>
    public virtual InventorySlotState ToState()
    {
        var state = new InventorySlotState() { UniqueID = this.UniqueID };
        // Items and gear fill different branches of the state. A slot that is neither, or is
        // empty, saves only its UniqueID.
        if (this.IsItem)
        {
            state.Item = new InventoryItemSlotState() { ReferenceIndex = this.IsItem ? this.ItemBase!.ReferenceItemIndex : -1 };
            for (var i = 0; i < this.Items.Count; i++)
            {
                // Every item is cast as the first item's type, so the stack must not mix types.
                var item = this.Items[i] as Item;
                state.Item.Tags.Add(item!.Tags);
                state.Item.UniqueIDs.Add(item.UniqueID);
                state.Item.Uses.Add(item.Uses);
            }
        }
        else if (this.IsEquipment)
        {
            state.Equipment = new InventoryEquipmentSlotState() { ReferenceIndex = this.IsEquipment ? this.ItemBase!.ReferenceEquipmentIndex : -1 };
            // Growths, Ranks, Tags, Values and UniqueIDs get one entry per piece, so the same
            // index lines up across them.
            for (var i = 0; i < this.Items.Count; i++)
            {
                var equipment = this.Items[i] as Equipment;
                state.Equipment.Growths.Add(equipment!.Growth);
                state.Equipment.Ranks.Add(equipment.Rank);
                state.Equipment.Tags.Add(equipment.Tags);
                // Null is added when the modifiers are not a PermanentStatisticsProvider, which
                // keeps the lists aligned.
                state.Equipment.Values.Add((this.Items[i] as Equipment)?.Statistics?.PermanentModifiers as PermanentStatisticsProvider);
                state.Equipment.UniqueIDs.Add(equipment.UniqueID);
                state.Equipment.StoreValues.Clear();
                // Statistics must exist here, which needs the piece's ReferenceEquipmentIndex >=
                // 0.
                foreach (var key in equipment.Statistics!.Current.Keys)
                {
                    // For each "max_" key, the current value of the base key is saved. Example:
                    // with "max_hp" present, Current["hp"] is stored under "hp".
                    if (key.StartsWith("max_"))
                    {
                        var newKey = key.Remove(0, "max_".Length);
                        state.Equipment.StoreValues.Add(newKey, equipment.Statistics.Current[newKey]);
                    }
                }
            }
        }

        return state;
    }

    /// <summary>
    /// Static method to return properties affectable from a template.
    /// </summary>
    public static Dictionary<Type, List<string>> GetTemplatedProperties()
    {
        var result = new Dictionary<Type, List<string>>();
        result.Add(typeof(string), ["Tags"]);
        result.Add(typeof(int), ["Tags"]);
        return result;
    }
}

/*
 * Models one buyable shop entry: an item or a piece of equipment chosen by database index, or a
 * named script. It caches three values: its unit price, how many the party holds, and whether its
 * item costs can be paid. Invalidate recomputes all three from the database, the open shop's buy
 * modifier and the party inventory. Setting Quantity calls it, and so does the first read of Held
 * or UnitCurrencyCost. Item costs are merged into groups, ordered by rank when equipment ranks are
 * present, and then reserved greedily from inventory slots, sharing one allocation map so that no
 * unit is counted twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Shops;

public class ShopItem : Observable, IUniqueID
{
    private BulkObservableCollection<Command> commands = [];

    private bool isItem = true;

    private BulkObservableCollection<ShopItemCost> itemCosts = [];

    private int quantity = 0;

    /// <summary>
    /// The cached fields are filled by Invalidate; null means not yet computed, which is what the
    /// Held and UnitCurrencyCost getters check for.
    /// </summary>
    private int? cachedHeld;

    /// <summary>
    /// Stays false until the first Invalidate, so IsItemCostMet reports false before then.
    /// </summary>
    private bool cachedItemCostsMet;

    private int? cachedUnitCurrencyCost;

    private int index;

    private bool isEquipment;

    private bool isScript;

    private int? overriddenCost;

    private int? rank;

    private string? scriptName;

    public BulkObservableCollection<Command> Commands
    {
        get => commands;
        set => UpdateProperty(ref commands, value);
    }

    /// <summary>
    /// The same index is looked up in the item table or the equipment table depending on the flags.
    /// </summary>
    public int Index
    {
        get => index;
        set => UpdateProperty(ref index, value);
    }

    public bool IsEquipment
    {
        get => isEquipment;
        set => UpdateProperty(ref isEquipment, value);
    }

    public bool IsItem
    {
        get => isItem;
        set => UpdateProperty(ref isItem, value);
    }

    public bool IsScript
    {
        get => isScript;
        set => UpdateProperty(ref isScript, value);
    }

    public BulkObservableCollection<ShopItemCost> ItemCosts
    {
        get => itemCosts;
        set => UpdateProperty(ref itemCosts, value);
    }

    public int? OverriddenCost
    {
        get => overriddenCost;
        set => UpdateProperty(ref overriddenCost, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Quantity
    {
        get => quantity;
        set
        {
            // The value is clamped to between 0 and Maximum: with a Maximum of 99, setting 150
            // stores 99 and setting -3 stores 0. Prices and cost checks are then recomputed for
            // the new amount.
            quantity = Math.Min(Math.Max(0, value), Maximum);
            Invalidate();
        }
    }

    public int? Rank
    {
        get => rank;
        set => UpdateProperty(ref rank, value);
    }

    public string? ScriptName
    {
        get => scriptName;
        set => UpdateProperty(ref scriptName, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? BattlerModel => IsEquipment ? Equipment?.BattlerModel : null;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? CharacterModel => IsEquipment ? Equipment?.CharacterModel : null;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int CurrencyCost => UnitCurrencyCost * Quantity;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Description => (IsItem ? Item?.Description : IsEquipment ? Equipment?.Description : IsScript ? ScriptName : null) ?? string.Empty;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Equipment? Equipment => RPGAgent.Database.Equipment.GetValueAtIndexOrDefault(Index);

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Held
    {
        get
        {
            if (cachedHeld is null)
            {
                Invalidate();
            }

            return cachedHeld ?? 0;
        }
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Icon => IsEquipment ? Equipment?.Icon ?? -1 : IsItem ? Item?.Icon ?? -1 : -1;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? IconModel => IsEquipment ? Equipment?.IconModel : Item?.IconModel;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsCostMet => IsCurrencyCostMet && IsItemCostMet;

    /// <summary>
    /// With no open shop the currency counts as 0, so only a total of 0 passes.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsCurrencyCostMet => CurrencyCost <= (RPGAgent.ShopManager.Shop?.Currency ?? 0);

    /// <summary>
    /// Reads the cache, so the result reflects the inventory as of the last Invalidate.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsItemCostMet => cachedItemCostsMet;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Item? Item => RPGAgent.Database.Items.GetValueAtIndexOrDefault(Index);

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int ItemType => IsEquipment ? Equipment?.ItemType ?? -1 : Item?.ItemType ?? -1;

    /// <summary>
    /// Falls back to 1 when the index finds no entry, which caps Quantity at 1.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Maximum => IsEquipment ? Equipment?.Maximum ?? 1 : Item?.Maximum ?? 1;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Name => (IsItem ? Item?.Name : IsEquipment ? Equipment?.Name : IsScript ? ScriptName : null) ?? string.Empty;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? PortraitModel => IsEquipment ? Equipment?.PortraitModel : null;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int UnitCurrencyCost
    {
        get
        {
            if (cachedUnitCurrencyCost is null)
            {
                Invalidate();
            }

            return cachedUnitCurrencyCost ?? 0;
        }
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Guid UniqueID { get; set; } = Guid.NewGuid();

    /// <summary>
    /// Maps each inventory slot to the number of units it must give up to pay all item costs for
    /// the current Quantity. All costs share the one map, so a slot already drawn on by one cost
    /// offers only its remainder to the next. Returns null as soon as any cost cannot be covered.
    /// </summary>
    public Dictionary<InventorySlot, int>? GetShopItemCostAllocations()
    {
        Dictionary<InventorySlot, int> result = [];
        List<ShopItemCost> costs = GetGroupedShopItemCosts();
        foreach (ShopItemCost cost in costs)
        {
            if (!IsInventoryAvailable(cost, result))
            {
                // Yeah, we couldn't have the missing stock.
                return null;
            }
        }

        return result;
    }

    public void Invalidate()
    {
        // An overridden cost takes precedence over the database cost. Equipment that is not found
        // costs 0, and script entries cost 0 unless overridden.
        cachedUnitCurrencyCost = OverriddenCost ?? (IsEquipment ? Equipment?.Cost ?? 0 : IsItem ? Item!.Cost : 0);
        if (RPGAgent.ShopManager.Shop is not null)
        {
            // The shop's buy modifier is evaluated against the shop's local variables and the
            // global variables, then scales the unit price, rounded up. This applies to overridden
            // costs as well: a cost of 25 with a scalar of 1.1 gives 27.5, stored as 28.
            float scalar = RPGAgent.ShopManager.Shop.BuyModifier.EvaluateFloatingPoint(RPGAgent.ShopManager.Shop.LocalData?.Variables, GameAgent.GlobalData.Variables);
            cachedUnitCurrencyCost = (int)Math.Ceiling(cachedUnitCurrencyCost.Value * scalar);
        }

        int held = 0;
        // Script entries hold nothing. Otherwise, each slot matching both the kind and the index
        // adds its full item count, so an item spread over two slots of 3 and 4 reports 7 held.
        if (!IsScript)
        {
            for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
            {
                InventorySlot slot = RPGAgent.Party.Inventory.Slots[i];
                if (IsItem && slot.IsItem && Index == slot.ReferenceIndex)
                {
                    held += slot.Items.Count;
                    continue;
                }

                if (IsEquipment && slot.IsEquipment && Index == slot.ReferenceIndex)
                {
                    held += slot.Items.Count;
                    continue;
                }
            }
        }

        cachedHeld = held;
        cachedItemCostsMet = CacheItemCostsMet();
    }

    private bool CacheItemCostsMet()
    {
        // An empty cost list is met at once; otherwise the costs are met only if allocation
        // succeeds. A null list fails both tests and reports false.
        if (ItemCosts?.Count <= 0 || (ItemCosts?.Count >= 0 && GetShopItemCostAllocations() is not null))
        {
            return true;
        }

        return false;
    }

    private List<ShopItemCost> GetGroupedShopItemCosts()
    {
        // Entries for the same item index are merged, while equipment entries merge only when both
        // index and rank match. Each new group starts from itemCost.Duplicate(), and later matches
        // add their quantity to it, so two entries for item 3 with quantities 2 and 1 become one
        // group needing 3.
        List<ShopItemCost> costs = [];
        bool anyRanks = false;
        foreach (ShopItemCost itemCost in ItemCosts)
        {
            ShopItemCost? cost = null;
            if (itemCost.IsItem)
            {
                for (int i = 0; i < costs.Count; i++)
                {
                    ShopItemCost c = costs[i];
                    if (!c.IsItem || c.Index != itemCost.Index)
                    {
                        continue;
                    }

                    cost = c;
                    break;
                }
            }
            else if (itemCost.IsEquipment)
            {
                for (int i = 0; i < costs.Count; i++)
                {
                    ShopItemCost c = costs[i];
                    if (!c.IsEquipment || c.Index != itemCost.Index || c.Rank != itemCost.Rank)
                    {
                        continue;
                    }

                    cost = c;
                    break;
                }
            }

            if (itemCost.IsEquipment && itemCost.Rank is not null)
            {
                anyRanks = true;
            }

            if (cost is null)
            {
                costs.Add(itemCost.Duplicate());
                continue;
            }

            cost.Quantity += itemCost.Quantity;
        }

        // Sorting happens only when some equipment cost names a rank. Unranked groups then come
        // first, followed by ascending rank, and allocation reserves slots in that order.
        if (anyRanks)
        {
            costs.Sort(SortedShopItemEquipmentCostComparison.Instance);
        }

        return costs;
    }

    private bool IsInventoryAvailable(ShopItemCost cost, Dictionary<InventorySlot, int> usedSlots)
    {
        // Candidate slots must match the index and hold items. Equipment also needs a rank at
        // least as high as the required one, when a rank is set.
        List<InventorySlot> slots = [];
        for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
        {
            InventorySlot slot = RPGAgent.Party.Inventory.Slots[i];
            if (slot.ReferenceIndex != cost.Index || slot.Items.Count <= 0)
            {
                continue;
            }

            if (
                (cost.IsEquipment && slot.IsEquipment && (cost.Rank is null || (slot.ItemBase as Equipment)!.Rank >= cost.Rank)) ||
                (cost.IsItem && slot.IsItem)
                )
            {
                slots.Add(slot); // If the rank is higher than what is expected, then allow it.
            }
        }

        // Slots are drawn greedily in inventory order, minus what earlier costs already reserved.
        // Needing 5, with slot A holding 3 (1 reserved) and slot B holding 4, takes 2 from A and 3
        // from B. The cost is per unit bought.
        int remainingCost = cost.Quantity * Quantity;
        // With no matching slot the cost fails, even when the amount needed is 0.
        if (slots.Count <= 0)
        {
            return false;
        }

        foreach (InventorySlot slot in slots)
        {
            if (!usedSlots.ContainsKey(slot))
            {
                usedSlots.Add(slot, 0);
            }

            int availableCount = slot.Items.Count - usedSlots[slot];
            if (availableCount >= remainingCost)
            {
                usedSlots[slot] += remainingCost;
                return true;
            }

            remainingCost -= availableCount;
            usedSlots[slot] += availableCount;
        }

        // Running out of slots leaves partial reservations in usedSlots; the caller then returns
        // null and the whole map is dropped.
        return false;
    }
}

/// <summary>
/// Orders costs by rank alone: null ranks first, then ascending; equal ranks compare as 0. Ranks 2,
/// null and 1 sort as null, 1, 2.
/// </summary>
public class SortedShopItemEquipmentCostComparison : IComparer<ShopItemCost>
{
    public static SortedShopItemEquipmentCostComparison Instance { get; } = new();

    public int Compare(ShopItemCost? x, ShopItemCost? y)
    {
        if (x?.Rank != y?.Rank)
        {
            if (x?.Rank is not null && y?.Rank is null)
            {
                return 1;
            }

            if (x?.Rank is null && y?.Rank is not null)
            {
                return -1;
            }

            // Reached only when both ranks are set and differ.
            return x!.Rank!.Value > y!.Rank!.Value ? 1 : -1;
        }

        return 0;
    }
}

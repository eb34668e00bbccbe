/*
 * Wraps one party inventory slot offered for sale, with a chosen quantity and a cached unit price.
 * Invalidate takes the item's base cost, scales it by the open shop's sell modifier and rounds up.
 * It runs when Quantity changes, or on the first read of UnitSellPrice. Name, icon, held count and
 * unique ID are all read through the slot, so they are empty or default without one.
 */
using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Shops;

public class ShopSellItem : Observable, IUniqueID
{
    private int? cachedUnitSellPrice;

    private InventorySlot? inventorySlot;

    private int quantity;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public InventorySlot? InventorySlot
    {
        get => inventorySlot;
        set => UpdateProperty(ref inventorySlot, value);
    }

    public int Quantity
    {
        get => quantity;
        set
        {
            // Recomputes the price only when UpdateProperty reports a change, so assigning the
            // same quantity again does no work.
            if (UpdateProperty(ref quantity, value))
            {
                Invalidate();
            }
        }
    }

    public Guid UniqueID
    {
        // Mirrors the slot's ID, or Guid.Empty without a slot; assignments are ignored.
        get => InventorySlot?.UniqueID ?? Guid.Empty;
        set { }
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int BaseSellPrice => InventorySlot?.ItemBase?.Cost ?? 0;

    /// <summary>
    /// The slot's Count is shown as text, so Held is a string here rather than a number.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Held => InventorySlot?.Count ?? string.Empty;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Icon => InventorySlot?.Icon ?? -1;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? IconModel => InventorySlot?.IconModel;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Name => InventorySlot?.Name ?? string.Empty;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int SellPrice => UnitSellPrice * Quantity;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int UnitSellPrice
    {
        get
        {
            if (cachedUnitSellPrice is null)
            {
                Invalidate();
            }

            return cachedUnitSellPrice ?? 0;
        }
    }

    public void Invalidate()
    {
        cachedUnitSellPrice = BaseSellPrice;
        if (RPGAgent.ShopManager.Shop is not null)
        {
            float scalar = RPGAgent.ShopManager.Shop.SellModifier.EvaluateFloatingPoint(RPGAgent.ShopManager.Shop.LocalData?.Variables, GameAgent.GlobalData.Variables);
            // The sell modifier is evaluated against the shop's local variables and the global
            // variables, and the product is rounded up: a base of 15 with a scalar of 0.3 gives
            // 4.5, stored as 5. With no open shop, the base cost is used unchanged.
            cachedUnitSellPrice = (int)Math.Ceiling(cachedUnitSellPrice.Value * scalar);
        }
    }
}

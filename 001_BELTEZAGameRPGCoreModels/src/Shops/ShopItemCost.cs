/*
 * Describes one part of a shop item's price: a quantity of an item or of equipment at a database
 * index, needed per unit bought, with an optional minimum rank for equipment. IsEquipment has no
 * field of its own and is stored as the inverse of IsItem, so the two are always opposite.
 */
using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Shops;

public class ShopItemCost : Observable, IUniqueID
{
    private bool isItem = true;

    /// <summary>
    /// Defaults to 1, so a new cost asks for one unit per purchase.
    /// </summary>
    private int quantity = 1;

    private int index;

    private int? rank;

    public int Index
    {
        get => index;
        set => UpdateProperty(ref index, value);
    }

    public bool IsEquipment
    {
        get => !IsItem;
        set => IsItem = !value;
    }

    public bool IsItem
    {
        get => isItem;
        // Raises change notices for both IsItem and IsEquipment, because IsEquipment is read from
        // the same field.
        set => UpdateProperty(ref isItem, value, nameof(IsItem), nameof(IsEquipment));
    }

    public int Quantity
    {
        get => quantity;
        set => UpdateProperty(ref quantity, value);
    }

    public int? Rank
    {
        get => rank;
        set => UpdateProperty(ref rank, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Equipment? Equipment => RPGAgent.Database.Equipment.GetValueAtIndexOrDefault(Index);

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Item? Item => RPGAgent.Database.Items.GetValueAtIndexOrDefault(Index);

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Name => (IsItem ? Item?.Name : Equipment?.Name) ?? string.Empty;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Guid UniqueID { get; set; } = Guid.NewGuid();
}

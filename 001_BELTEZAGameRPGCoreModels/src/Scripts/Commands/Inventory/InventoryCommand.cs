/*
 * Base for inventory script commands. It fixes their category, group order and editor colour, and
 * gives the sort-order constants that the use, equip and unequip commands read.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;

using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

public abstract class InventoryCommand : RPGCommand
{
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Category => InventoryGroup;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int GroupOrder => InventoryGroupOrder;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override Color EditorColor { get; } = new Color(213, 0, 249);

    /// <summary>
    /// Use, equip and unequip sit at 2, 3 and 4, right after the inventory changes, while money
    /// changes start at 10.
    /// </summary>
    protected const int ChangeInventoryOrder = 0;
    protected const int ClearInventoryOrder = 1;
    protected const int UseItemOrder = 2;
    protected const int EquipItemOrder = 3;
    protected const int UnequipItemOrder = 4;
    protected const int ChangeMoneyOrder = 10;
}

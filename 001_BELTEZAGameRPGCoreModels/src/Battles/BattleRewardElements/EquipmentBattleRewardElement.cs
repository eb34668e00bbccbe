/*
 * Battle reward that adds equipment to the inventory and records what was obtained in the battle
 * summary. Execute asks the inventory manager to change the quantity of the equipment at Index by
 * Quantity, passing Rank and IsInstanced. It then looks up that entry in the database and appends
 * it to the summary once per unit obtained.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements;

[JsonTypeRegistry(
    typeof(EquipmentBattleRewardElement),
    typeof(BattleRewardElement)
)]
public class EquipmentBattleRewardElement : BattleRewardElement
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
    public int? Rank
    {
        get => rank;
        set => UpdateProperty(ref rank, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Equipment";

    public override void Execute()
    {
        var amountObtained = RPGAgent.InventoryManager.ChangeEquipmentQuantity(Index, Quantity, Rank, IsInstanced, false);
        var equipment = RPGAgent.Database.Equipment.GetValueAtIndexOrDefault(Index);
        // The loop runs once per unit the inventory call reports, so a reported 2 adds the same
        // entry twice; a missing database entry records nothing.
        for (int i = 0; equipment is not null && i < amountObtained; i++)
        {
            RPGAgent.BattleManager.BattleSummary.Equipment.Add(equipment);
        }
    }

    /// <summary>
    /// A new reward grants one unit unless Quantity is set.
    /// </summary>
    private int quantity = 1;
    private int index;
    private bool isInstanced;
    private int? rank;
}

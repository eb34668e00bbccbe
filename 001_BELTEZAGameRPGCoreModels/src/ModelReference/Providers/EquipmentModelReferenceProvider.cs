/*
 * Resolves equipment held in the party inventory in three ways: by position among equipment slots,
 * by equipment database index, or by GUID. Each lookup first evaluates the reference's identifier
 * using the local data source's variables (null when there is no source) and the global variables.
 * GetFlags then reads optional flag arguments. CheckForFlags decides whether a matched slot yields
 * its base equipment or its first equipped or unequipped piece. Every lookup returns null when
 * nothing matches.
 */
using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving instances of an <see cref="Equipment"/> from the <see cref="PartyModel.Inventory"/>
/// and in the <see cref="EquipmentDatabase"/>.
/// </summary>
public class EquipmentModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// Created once when the type is initialized, and Instance always hands out this same object;
    /// the provider keeps no per-call state.
    /// </summary>
    private static readonly EquipmentModelReferenceProvider instance = new EquipmentModelReferenceProvider();
    public static EquipmentModelReferenceProvider Instance
    {
        get => instance;
    }

    /// <summary>
    /// Both Newtonsoft and System.Text.Json skip these display names when serializing. InstanceName
    /// and UniqueIDName both read "In Inventory" because both modes search the inventory.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string InstanceName
    {
        get => "In Inventory";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name
    {
        get => "Equipment";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ReferenceName
    {
        get => "In Equipment Database";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string UniqueIDName
    {
        get => "In Inventory";
    }

    /// <summary>
    /// Retrieves an <see cref="Equipment"/> from the <see cref="PartyModel.Inventory">inventory</see> using index of the <see cref="Equipment"/>.
    /// </summary>
    protected override object GetByInstanceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var index = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        // A negative index returns null without scanning the inventory.
        if (index >= 0)
        {
            var (includeInventorySlot, firstEquipped, firstUnequipped) = GetFlags(parameters);

            // j walks every slot, but i counts only equipment slots, so the index is a position
            // among equipment. For example, with slots [item, equipment, item, equipment], index 1
            // matches at j = 3.
            for (int i = 0, j = 0; j < RPGAgent.Party.Inventory.Slots.Count; j++)
            {
                var slot = RPGAgent.Party.Inventory.Slots[j];
                if (slot.IsEquipment)
                {
                    if (index == i)
                    {
                        // Whatever CheckForFlags gives is returned, null included, so a
                        // FirstEquipped request on a slot with no equipped piece ends the search
                        // with null.
                        return CheckForFlags(slot, firstEquipped, firstUnequipped);
                    }
                    i++;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Retrieves an <see cref="Equipment"/> from the <see cref="PartyModel.Inventory">inventory</see> using reference identifier in the <see cref="EquipmentDatabase"/> of the <see cref="Equipment"/>.
    /// </summary>
    protected override object GetByReferenceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var identifier = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        if (identifier >= 0)
        {
            var (includeInventorySlot, firstEquipped, firstUnequipped) = GetFlags(parameters);
            // Every slot is tested, not only IsEquipment ones, by comparing its base item's
            // equipment database index.
            for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
            {
                var slot = RPGAgent.Party.Inventory.Slots[i];
                if (slot.ItemBase.ReferenceEquipmentIndex == identifier)
                {
                    var equipment = CheckForFlags(slot, firstEquipped, firstUnequipped);
                    // A null from CheckForFlags moves on to the next slot with the same database
                    // index. With FirstUnequipped, this finds the first stack that holds an
                    // unequipped copy.
                    if (equipment is not null)
                    {
                        return equipment;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Retrieves an <see cref="Equipment"/> from the <see cref="PartyModel.Inventory">inventory</see> using the <see cref="UniqueID"/> of the <see cref="Equipment"/>.
    /// </summary>
    protected override object GetByUniqueID(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        string input = modelReference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);

        // Input that is not a valid GUID returns null.
        if (Guid.TryParse(input, out Guid uniqueID))
        {
            var (includeInventorySlot, firstEquipped, firstUnequipped) = GetFlags(parameters);

            for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
            {
                var slot = RPGAgent.Party.Inventory.Slots[i];
                // A slot's own GUID is compared only when IncludeInventorySlot is passed, and that
                // match is then narrowed by CheckForFlags.
                if (includeInventorySlot)
                {
                    if (slot.UniqueID == uniqueID)
                    {
                        return CheckForFlags(slot, firstEquipped, firstUnequipped);
                    }
                }
                // The items inside the slot are checked one by one. A matching item that is not
                // Equipment gives null through the as cast, and the search still stops there.
                for (int j = 0; j < slot.Items.Count; j++)
                {
                    if (slot.Items[j].UniqueID == uniqueID)
                    {
                        return slot.Items[j] as Equipment;
                    }
                }
                
            }
        }
        return null;
    }

    /// <summary>
    /// Ignores arguments that are not EquipmentModelReferenceFlag, and repeated flags change
    /// nothing. For example, (FirstEquipped, 5) gives (false, true, false), and an empty array
    /// gives all false.
    /// </summary>
    private (bool, bool, bool) GetFlags(params object[] parameters)
    {
        var includeInventorySlot = false;
        var firstEquipped = false;
        var firstUnequipped = false;
        if (parameters.Length > 0)
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                if (parameter is EquipmentModelReferenceFlag flag)
                {
                    switch (flag)
                    {
                        case EquipmentModelReferenceFlag.IncludeInventorySlot:
                            includeInventorySlot = true;
                            break;
                        case EquipmentModelReferenceFlag.FirstEquipped:
                            firstEquipped = true;
                            break;
                        case EquipmentModelReferenceFlag.FirstUnequipped:
                            firstUnequipped = true;
                            break;
                    }
                }
            }
        }
        return (includeInventorySlot, firstEquipped, firstUnequipped);
    }

    /// <summary>
    /// With no flag, returns the slot's base item as Equipment, or null if it is not equipment.
    /// With flags, returns the first piece in the slot's items that fits. If both flags are set,
    /// any equipment piece fits, so the first one wins.
    /// </summary>
    private Equipment CheckForFlags(InventorySlot slot, bool firstEquipped, bool firstUnequipped)
    {
        if (firstEquipped || firstUnequipped)
        {
            for (int i = 0; i < slot.Items.Count; i++)
            {
                if (slot.Items[i] is Equipment equipment)
                {
                    if ((firstEquipped && equipment.IsEquipped) || (firstUnequipped && !equipment.IsEquipped))
                    {
                        return equipment;
                    }
                }
            }
        }
        else
        {
            return slot.ItemBase as Equipment;
        }
        // Reached only when a flag was given and no piece in the slot fits it.
        return null;
    }
}

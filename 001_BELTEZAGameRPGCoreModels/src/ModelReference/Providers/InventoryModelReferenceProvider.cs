/*
 * Resolves an inventory slot itself, not its contents, either by position in the party inventory
 * or by the slot's GUID. The reference index mode is reported unsupported, so it has no override
 * here. A miss returns null.
 */
using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Numerics;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving an <see cref="InventorySlot"/> in an <see cref="Inventory"/>.
/// </summary>
public class InventoryModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// One shared provider is exposed through Instance.
    /// </summary>
    private static readonly InventoryModelReferenceProvider instance = new InventoryModelReferenceProvider();
    public static InventoryModelReferenceProvider Instance
    {
        get => instance;
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string InstanceName
    {
        get => "In Inventory";
    }

    /// <summary>
    /// Reports that lookup by database index is not offered, and neither serializer writes this
    /// flag.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool IsReferenceIndexSupported => false;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name
    {
        get => "Inventory";
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string UniqueIDName
    {
        get => "In Inventory";
    }

    /// <summary>
    /// Retrieves an <see cref="InventorySlot"/> from the <see cref="Inventory">inventory</see> using index in the inventory.
    /// </summary>
    protected override object GetByInstanceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var index = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        // The index counts every slot whatever it holds, unlike the equipment lookup that counts
        // only equipment slots. For example, index 0 is always the first slot.
        if (index >= 0 && index < RPGAgent.Party.Inventory.Slots.Count)
        {
            return RPGAgent.Party.Inventory.Slots[index];
        }
        return null;
    }

    /// <summary>
    /// Retrieves an <see cref="InventorySlot"/> from the <see cref="Inventory">inventory</see> using the <see cref="UniqueID"/> of the <see cref="InventorySlot"/>.
    /// </summary>
    protected override object GetByUniqueID(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        string input = modelReference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);

        // Input that is not a valid GUID returns null.
        if (Guid.TryParse(input, out Guid uniqueID))
        {
            for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
            {
                var slot = RPGAgent.Party.Inventory.Slots[i];
                // Only the slot's own GUID is compared; the items inside the slot are not
                // searched.
                if (slot.UniqueID == uniqueID)
                {
                    return slot;
                }
            }
        }
        return null;
    }

}

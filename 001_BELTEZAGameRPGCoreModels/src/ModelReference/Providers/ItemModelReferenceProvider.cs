using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Database;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving instances of an <see cref="Item"/> from the <see cref="PartyModel.Inventory"/>
/// and in the <see cref="ItemDatabase"/>.
/// </summary>
internal class ItemModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// One shared instance serves every item reference.
    /// </summary>
    private static readonly ItemModelReferenceProvider instance = new ItemModelReferenceProvider();
    public static ItemModelReferenceProvider Instance
    {
        get => instance;
    }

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
        get => "Item";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ReferenceName
    {
        get => "In Item Database";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string UniqueIDName
    {
        get => "In Inventory";
    }

    /// <summary>
    /// Retrieves an <see cref="Item"/> from the <see cref="PartyModel.Inventory">inventory</see> using index of the <see cref="Item"/>.
    /// </summary>
    protected override object GetByInstanceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var index = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        if (index >= 0)
        {
            // j counts only item slots, so with slots [equipment, item, item] index 1 selects the
            // third slot.
            int j = 0;
            for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
            {
                var slot = RPGAgent.Party.Inventory.Slots[i];
                if (slot.IsItem)
                {
                    if (index == j)
                    {
                        // Returns the slot's base item, which stands for the whole stack.
                        return slot.ItemBase as Item;
                    }
                    j++;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Retrieves an <see cref="Item"/> from the <see cref="PartyModel.Inventory">inventory</see> using reference identifier in the <see cref="ItemDatabase"/> of the <see cref="Item"/>.
    /// </summary>
    protected override object GetByReferenceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var identifier = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        if (identifier >= 0)
        {
            for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
            {
                var slot = RPGAgent.Party.Inventory.Slots[i];
                // The first item slot whose base item has this item database index wins.
                if (slot.IsItem && slot.ItemBase.ReferenceItemIndex == identifier)
                {
                    return slot.ItemBase as Item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Retrieves an <see cref="Item"/> from the <see cref="PartyModel.Inventory">inventory</see> using the <see cref="UniqueID"/> of the <see cref="Item"/>.
    /// </summary>
    protected override object GetByUniqueID(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        string input = modelReference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);

        if (Guid.TryParse(input, out Guid uniqueID))
        {
            for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
            {
                var slot = RPGAgent.Party.Inventory.Slots[i];
                // Every stored item in every slot is searched, and the first ID match ends the
                // search even when the match is not an Item.
                for (int j = 0; j < slot.Items.Count; j++)
                {
                    if (slot.Items[j].UniqueID == uniqueID)
                    {
                        return slot.Items[j] as Item;
                    }
                }
            }
        }
        return null;
    }
}

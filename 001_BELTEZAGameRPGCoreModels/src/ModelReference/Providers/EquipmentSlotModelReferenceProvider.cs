using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Numerics;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving an <see cref="EquipmentSlot"/>
/// from the <see cref="DatabaseModel"/>
/// using a reference identifier or the <see cref="UniqueID"/> of an <see cref="Equipment"/> in a <see cref="PartyModel.Members">party members'</see>
/// <see cref="EquipmentLinkList">equipment links</see>.
/// </summary>
public class EquipmentSlotModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// One shared instance serves every equipment slot reference.
    /// </summary>
    private static readonly EquipmentSlotModelReferenceProvider instance = new EquipmentSlotModelReferenceProvider();
    public static EquipmentSlotModelReferenceProvider Instance
    {
        get => instance;
    }

    /// <summary>
    /// Equipment slots have no position lookup; only database index and unique ID are offered.
    /// </summary>
    public override bool IsInstanceIndexSupported => false;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name
    {
        get => "Equipment Slot";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ReferenceName
    {
        get => "In Slot Database";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string UniqueIDName
    {
        get => "In Equipment Slot";
    }

    /// <summary>
    /// Retrieves an <see cref="EquipmentSlot"/> from the <see cref="DatabaseModel">database</see> using a reference identifier.
    /// </summary>
    protected override object GetByReferenceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var identifier = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        // Out-of-range indices, including negative ones, are left to GetValueAtIndexOrDefault,
        // which returns the default rather than throwing.
        return RPGAgent.Database.EquipmentSlots.GetValueAtIndexOrDefault(identifier);
    }

    /// <summary>
    /// Retrieves an <see cref="EquipmentSlot"/> from the <see cref="DatabaseModel">database</see> using the <see cref="UniqueID"/> of an <see cref="Equipment"/> in a <see cref="PartyModel.Members">party members'</see>
    /// <see cref="EquipmentLinkList">equipment links</see>.
    /// </summary>
    protected override object GetByUniqueID(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        string input = modelReference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);

        if (Guid.TryParse(input, out Guid uniqueID))
        {
            // All members are searched, not only active ones, and the first hero holding a link
            // with this ID wins.
            for (int i = 0; i < RPGAgent.Party.Members.Count; i++)
            {
                var hero = RPGAgent.Party.Members[i];
                for (int j = 0; j < hero.Equipment.Count; j++)
                {
                    var equipmentLink = hero.Equipment[j];
                    if (equipmentLink.UniqueID == uniqueID)
                    {
                        // The result is the slot definition of the matching link, not the
                        // equipment placed in it.
                        return equipmentLink.EquipmentSlot;
                    }
                }
            }
        }
        return null;
    }
}

using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving a <see cref="SkillSlot"/> held by a party member,
/// by the skill it holds or by the slot's <see cref="SkillSlot.UniqueID"/>.
/// </summary>
public class SkillSlotModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// One shared instance serves every skill slot reference.
    /// </summary>
    private static readonly SkillSlotModelReferenceProvider instance = new SkillSlotModelReferenceProvider();
    public static SkillSlotModelReferenceProvider Instance
    {
        get => instance;
    }

    /// <summary>
    /// Skill slots have no position lookup; only skill database index and unique ID are offered.
    /// </summary>
    public override bool IsInstanceIndexSupported => false;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name
    {
        get => "Skill Slot";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ReferenceName
    {
        get => "In Skill Database";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string UniqueIDName
    {
        get => "Skill Slot Instance";
    }

    /// <summary>
    /// Retrieves the first <see cref="SkillSlot"/> of a party member that holds the skill at the
    /// given index of the skill database.
    /// </summary>
    protected override object GetByReferenceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        var identifier = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        return FindSlot(slot => slot.ReferenceSkillIndex == identifier);
    }

    /// <summary>
    /// Retrieves a <see cref="SkillSlot"/> from a party member using the slot's instance
    /// identifier, <see cref="SkillSlot.UniqueID"/>.
    /// </summary>
    protected override object GetByUniqueID(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        string input = modelReference.Identifier.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        return Guid.TryParse(input, out Guid uniqueID) ? FindSlot(slot => slot.UniqueID == uniqueID) : null;
    }

    /// <summary>
    /// Searches the party members in order, and their slots in order; the first match wins.
    /// </summary>
    private static SkillSlot FindSlot(Func<SkillSlot, bool> predicate)
    {
        for (int i = 0; i < RPGAgent.Party.Members.Count; i++)
        {
            foreach (var slot in RPGAgent.Party.Members[i].Skills)
            {
                if (slot != null && predicate(slot))
                {
                    return slot;
                }
            }
        }
        return null;
    }
}

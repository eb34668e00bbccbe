/*
 * Reads data about one equipment instance in the party inventory and writes it to a script
 * variable or switch. Both SetVariable and SetSwitch resolve a source variable holding a unique
 * ID, parse it as a Guid and search every inventory slot with GetByUniqueID. Only a match that is
 * an Equipment goes on. EquipmentProperty then selects a value such as name, rank, a statistic or
 * a tag, and EquipmentFlag selects a boolean. When lookup fails, the target is left as it was.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BELTEZA.Game.RPGCore.Models.DataSources;

#region EquipmentDataSource
#region EquipmentFlag
/// <summary>
/// Boolean equipment states read by SetSwitch.
/// </summary>
public enum EquipmentFlagEnumerator
{
    [Enumerator("Equipment Cannot Be Removed", 1)] CannotBeRemoved,
    [Enumerator("Equipment Is Instanced", 1)] IsInstanced
}
#endregion EquipmentFlag
#region EquipmentProperty
/// <summary>
/// Selectable equipment values. Entries with 1 as the second Enumerator argument match those listed
/// in IsIndexRequired.
/// </summary>
public enum EquipmentPropertyEnumerator
{
    [Enumerator("Name", 0)] Name,
    [Enumerator("Description", 0)] Description,
    [Enumerator("Equipment Slot Unique ID", 0)] EquipmentSlotUniqueID,
    [Enumerator("Equipment Slot", 0)] EquipmentSlot,
    [Enumerator("Rank", 0)] Rank,
    [Enumerator("Statistics Count", 0)] StatisticsCount,
    [Enumerator("Traits Count", 0)] TraitsCount,
    [Enumerator("Statistic Name (By Index)", 1)] StatisticsFormulaNameByIndex,
    [Enumerator("Statistic Value (By Name)", 1)] StatisticsValueByFormulaName,
    [Enumerator("Statistic Value (By Index)", 1)] StatisticsValueByIndex,
    [Enumerator("Database Reference Index", 0)] DatabaseReferenceIndex,
    [Enumerator("Tag With Name", 1)] Tag
}
#endregion EquipmentProperty
[JsonTypeRegistry(typeof(EquipmentDataSource), typeof(DataSource))]
public class EquipmentDataSource : UniqueIDDataSource
{
    private VariableOrValue
        parameterIndex = new();
    public VariableOrValue ParameterIndex { get => parameterIndex; set => UpdateProperty(ref parameterIndex, value, nameof(ParameterIndex)); }
    private EquipmentFlag equipmentFlag;
    /// <summary>
    /// IsIndexRequired is also named here. Its value comes only from EquipmentProperty, so a flag
    /// change leaves it the same.
    /// </summary>
    public EquipmentFlag EquipmentFlag { get => equipmentFlag; set => UpdateProperty(ref equipmentFlag, value, nameof(EquipmentFlag), nameof(IsIndexRequired)); }
    private EquipmentProperty equipmentProperty;
    public EquipmentProperty EquipmentProperty { get => equipmentProperty; set => UpdateProperty(ref equipmentProperty, value, nameof(EquipmentProperty), nameof(IsIndexRequired)); }
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public bool IsIndexRequired { get => EquipmentProperty is EquipmentProperty.StatisticsFormulaNameByIndex or EquipmentProperty.StatisticsValueByFormulaName or EquipmentProperty.StatisticsValueByIndex or EquipmentProperty.Tag;  }
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Equipment";
    /// <summary>
    /// Walks slots in order and the items of each slot in order, returning the first item whose
    /// UniqueID matches, or null.
    /// </summary>
    public override object GetByUniqueID(System.Guid uniqueID)
    {
        for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; ++i)
        {
            for (int j = 0; j < RPGAgent.Party.Inventory.Slots[i].Items.Count; ++j)
            {
                if (RPGAgent.Party.Inventory.Slots[i].Items[j].UniqueID == uniqueID)
                {
                    return RPGAgent.Party.Inventory.Slots[i].Items[j];
                }
            }
        }

        return null;
    }
    public override string GetProperty(bool isVariable = true)
        => isVariable ? equipmentProperty.GetDescription() : equipmentFlag.GetDescription();
    public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
    {
        // Local or global variables are chosen by IsLocal, and SourceIndex selects the variable
        // that should hold the equipment's unique ID.
        Variable sourceVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);
        // The pattern match rejects inventory items that are not Equipment, so a matched
        // non-equipment item sets nothing.
        if (sourceVariable != null && System.Guid.TryParse(sourceVariable.Value, out System.Guid sourceUniqueID) && GetByUniqueID(sourceUniqueID) is Equipment sourceEquipment)
        {
            // Evaluated only after the equipment is found. The string form serves name lookups and
            // tags, and the integer form serves positions.
            string stringValue = ParameterIndex?.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);
            int? integerValue = ParameterIndex?.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
            switch (EquipmentProperty)
            {
                case EquipmentProperty.Name:
                    variable.Set(sourceEquipment.Name);
                    break;
                case EquipmentProperty.Description:
                    variable.Set(sourceEquipment.Description);
                    break;
                case EquipmentProperty.EquipmentSlotUniqueID:
                    // EquipmentLinkID is written as its string form under the slot unique ID
                    // property.
                    variable.Set(sourceEquipment.EquipmentLinkID.ToString());
                    break;
                case EquipmentProperty.EquipmentSlot:
                    variable.Set(sourceEquipment.EquipmentSlot);
                    break;
                case EquipmentProperty.Rank:
                    variable.Set(sourceEquipment.Rank);
                    break;
                case EquipmentProperty.StatisticsCount:
                    // Statistics.Current is the collection that all three statistic cases read, so
                    // counts and indexes stay consistent with each other.
                    variable.Set(sourceEquipment.Statistics.Current.Count);
                    break;
                case EquipmentProperty.TraitsCount:
                    variable.Set(sourceEquipment.TraitTable.Rows.Count);
                    break;
                case EquipmentProperty.StatisticsFormulaNameByIndex:
                    // A null or out-of-range index sets nothing. For example, index 0 on equipment
                    // with no current statistics fails 0 < 0.
                    if (integerValue >= 0 && integerValue < sourceEquipment.Statistics.Current.Count)
                    {
                        variable.Set(sourceEquipment.Statistics.Current.ItemAt(integerValue.Value).Key);
                    }
                    break;
                case EquipmentProperty.StatisticsValueByFormulaName:
                    // The key is checked before the indexer, so an unknown name leaves the
                    // variable unchanged instead of reaching the lookup.
                    if (!string.IsNullOrEmpty(stringValue) && sourceEquipment.Statistics.Current.Keys.ContainsItem(stringValue))
                    {
                        variable.Set(sourceEquipment.Statistics.Current[stringValue]);
                    }
                    break;
                case EquipmentProperty.StatisticsValueByIndex:
                    if (integerValue >= 0 && integerValue < sourceEquipment.Statistics.Current.Count)
                    {
                        variable.Set(sourceEquipment.Statistics.Current.ItemAt(integerValue.Value).Value);
                    }
                    break;
                case EquipmentProperty.DatabaseReferenceIndex:
                    variable.Set(sourceEquipment.ReferenceEquipmentIndex);
                    break;
                case EquipmentProperty.Tag:
                    // Only the empty check guards this lookup. An absent tag name gets whatever
                    // the Tags indexer returns.
                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        variable.Set(sourceEquipment.Tags[stringValue]);
                    }
                    break;
            }
        }
    }
    public override void SetSwitch(ref bool @switch, ILocalDataSource localDataSource = null)
    {
        Variable sourceVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);
        if (sourceVariable != null && System.Guid.TryParse(sourceVariable.Value, out System.Guid sourceUniqueID) && GetByUniqueID(sourceUniqueID) is Equipment sourceEquipment)
        {
            // Each flag copies one boolean straight from the equipment, and an unmatched flag
            // leaves @switch unchanged.
            switch (EquipmentFlag)
            {
                case EquipmentFlag.CannotBeRemoved:
                    @switch = sourceEquipment.CannotBeRemoved;
                    break;
                case EquipmentFlag.IsInstanced:
                    @switch = sourceEquipment.IsInstanced;
                    break;
            }
        }
    }
}
#endregion EquipmentDataSource

/*
 * Reads figures from the battle summary held by RPGAgent.BattleManager and writes the one chosen
 * by BattleSummaryProperty into a script variable. SetVariable evaluates ParameterIndex once as a
 * string and once as an integer against local and global variables, then a switch picks the value.
 * Count cases write a collection size. Index cases write an element only when the integer lies
 * inside that collection. Lookups by unique ID, switches and a non-variable property string are
 * not supported here: GetByUniqueID returns null, IsSwitchSupported is false and
 * GetProperty(false) returns null.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using static BELTEZA.Game.Shared.Agents.GameAgent;

namespace BELTEZA.Game.RPGCore.Models.DataSources;

#region BattleSummaryProperty

/// <summary>
/// Selectable battle summary values. The second Enumerator argument is 1 for exactly the six
/// members that IsIndexRequired lists and 0 for the rest.
/// </summary>
public enum BattleSummaryPropertyEnumerator
{
    [Enumerator("Money", 0)] Money,
    [Enumerator("Equipment Count", 0)] EquipmentCount,
    [Enumerator("Equipment Index", 1)] EquipmentUniqueID,
    [Enumerator("Hero Count", 0)] HeroSummariesCount,
    [Enumerator("Hero Index", 1)] HeroSummaryUniqueID,
    [Enumerator("Item Type Count", 0)] ItemCount,
    [Enumerator("Item Index", 1)] ItemUniqueID,
    [Enumerator("Statistics Count", 0)] StatisticsCount,
    [Enumerator("Statistic Name (By Index)", 1)] StatisticsFormulaNameByIndex,
    [Enumerator("Statistic Value (By Name)", 1)] StatisticsValueByFormulaName,
    [Enumerator("Statistic Value (By Index)", 1)] StatisticsValueByIndex
}
#endregion BattleSummaryProperty
#region BattleSummaryDataSource
/// <summary>
/// The battle summary is read from RPGAgent.BattleManager on each call, so this source only stores
/// which property to read and its parameter.
/// </summary>
[JsonTypeRegistry(typeof(BattleSummaryDataSource), typeof(DataSource))]
public class BattleSummaryDataSource : DataSource
{
    private BattleSummaryProperty battleSummaryProperty;
    /// <summary>
    /// IsIndexRequired is passed to UpdateProperty as well because its value is derived from this
    /// property.
    /// </summary>
    public BattleSummaryProperty BattleSummaryProperty { get => battleSummaryProperty; set => UpdateProperty(ref battleSummaryProperty, value, nameof(BattleSummaryProperty), nameof(IsIndexRequired)); }
    private VariableOrValue
        parameterIndex = new();
    public VariableOrValue ParameterIndex { get => parameterIndex; set => UpdateProperty(ref parameterIndex, value, nameof(ParameterIndex)); }
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public bool IsIndexRequired { get => BattleSummaryProperty is BattleSummaryProperty.EquipmentUniqueID or BattleSummaryProperty.ItemUniqueID or BattleSummaryProperty.HeroSummaryUniqueID or BattleSummaryProperty.StatisticsFormulaNameByIndex or BattleSummaryProperty.StatisticsValueByFormulaName or BattleSummaryProperty.StatisticsValueByIndex; }
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override bool IsSwitchSupported => false;
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Battle Summary";
    public override object GetByUniqueID(System.Guid uniqueID) => null;
    /// <summary>
    /// A null result for isVariable false matches IsSwitchSupported being false, since this source
    /// has no flag to describe.
    /// </summary>
    public override string GetProperty(bool isVariable = true)
        => isVariable ? battleSummaryProperty.GetDescription() : null;
    public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
    {
        // Both forms are evaluated before the switch, whichever case runs. Only the by-name
        // statistic case uses stringValue, and the by-index cases use integerValue.
        string stringValue = ParameterIndex?.EvaluateString(localDataSource?.Variables, GlobalData.Variables);
        int? integerValue = ParameterIndex?.EvaluateInteger(localDataSource?.Variables, GlobalData.Variables);
        switch (BattleSummaryProperty)
        {
            case BattleSummaryProperty.Money:
                variable.Set(RPGAgent.BattleManager.BattleSummary.Money);
                break;
            case BattleSummaryProperty.EquipmentCount:
                variable.Set(RPGAgent.BattleManager.BattleSummary.Equipment.Count);
                break;
            case BattleSummaryProperty.EquipmentUniqueID:
                // A null integerValue makes the lifted comparison false, so the variable is left
                // unchanged. For example, index 3 with three equipment entries also fails 3 < 3,
                // so nothing is set.
                if (integerValue >= 0 && integerValue < RPGAgent.BattleManager.BattleSummary.Equipment.Count)
                {
                    variable.Set(RPGAgent.BattleManager.BattleSummary.Equipment[integerValue.Value].UniqueID.ToString());
                }
                break;
            case BattleSummaryProperty.HeroSummariesCount:
                variable.Set(RPGAgent.BattleManager.BattleSummary.HeroSummaries.Count);
                break;
            case BattleSummaryProperty.HeroSummaryUniqueID:
                if (integerValue >= 0 && integerValue < RPGAgent.BattleManager.BattleSummary.HeroSummaries.Count)
                {
                    variable.Set(RPGAgent.BattleManager.BattleSummary.HeroSummaries[integerValue.Value].UniqueID.ToString());
                }
                break;
            case BattleSummaryProperty.ItemCount:
                variable.Set(RPGAgent.BattleManager.BattleSummary.Items.Count);
                break;
            case BattleSummaryProperty.ItemUniqueID:
                if (integerValue >= 0 && integerValue < RPGAgent.BattleManager.BattleSummary.Items.Count)
                {
                    variable.Set(RPGAgent.BattleManager.BattleSummary.Items[integerValue.Value].UniqueID.ToString());
                }
                break;
            case BattleSummaryProperty.StatisticsCount:
                variable.Set(RPGAgent.BattleManager.BattleSummary.Statistics.Count);
                break;
            case BattleSummaryProperty.StatisticsFormulaNameByIndex:
                // ItemAt picks a key by position in the Keys collection, so the same index given
                // to StatisticsValueByIndex reads the matching value.
                if (integerValue >= 0 && integerValue < RPGAgent.BattleManager.BattleSummary.Statistics.Keys.Count)
                {
                    variable.Set(RPGAgent.BattleManager.BattleSummary.Statistics.Keys.ItemAt(integerValue.Value));
                }
                break;
            case BattleSummaryProperty.StatisticsValueByFormulaName:
                // The key is checked first, so the indexer only runs for names the statistics
                // contain. An empty or unknown name leaves the variable as it was.
                if (!string.IsNullOrEmpty(stringValue) && RPGAgent.BattleManager.BattleSummary.Statistics.Keys.ContainsItem(stringValue))
                {
                    variable.Set(RPGAgent.BattleManager.BattleSummary.Statistics[stringValue]);
                }
                break;
            case BattleSummaryProperty.StatisticsValueByIndex:
                // ItemAt returns an entry here, and only its Value is written.
                if (integerValue >= 0 && integerValue < RPGAgent.BattleManager.BattleSummary.Statistics.Count)
                {
                    variable.Set(RPGAgent.BattleManager.BattleSummary.Statistics.ItemAt(integerValue.Value).Value);
                }
                break;
        }
    }
}
#endregion BattleSummaryDataSource

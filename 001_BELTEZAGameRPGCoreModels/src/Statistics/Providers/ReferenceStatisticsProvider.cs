/*
 * Exposes the statistics of one entry in ReferenceCollection, chosen by Index, at the current
 * Rank, as cached read-only dictionaries. Setting Index or Rank rebuilds every cache through
 * CacheAll and then raises ValuesChanged. Value modifiers come from the entry's statistics table
 * row for the rank; the other caches, and extra value modifiers, come from its trait table when
 * the entry has one. Rank and Growth are kept in step: a new Rank pulls Growth into that rank's
 * band, and a new Growth walks Rank up or down until the growth column brackets it.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers;

public abstract class ReferenceStatisticsProvider<T> : BaseStatisticsProvider where T : IStatisticsTableProvider
{
    #region Properties

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<int, int> EquipmentSlots
    {
        // The empty setter discards assigned values, so the dictionary always reflects the last
        // CacheAll for the current Index and Rank; the other cache-backed properties work the same
        // way.
        set { }
        get => cachedEquipmentSlots;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<int, int> ItemTypes
    {
        set { }
        get => cachedItemTypes;
    }

    public override int Growth
    {
        set
        {
            if (growth == value)
                return;

            // The growth is stored even with no valid entry selected, but is only applied and
            // announced once Index points inside ReferenceCollection. Writing it straight into the
            // cached value modifiers keeps that entry current when MatchRankToGrowth leaves Rank
            // unchanged, since then no CacheAll runs.
            growth = value;

            // Update, if possible...
            if (ReferenceCollection != null && 0 <= Index && Index < ReferenceCollection.Count)
            {
                // Apply Rank to Statistics...
                if (IncludeAllStatistics)
                {
                    // Bypass the index validation...
                    cachedValueModifiers[this.GrowthFormulaName] = growth;
                }
                // and return Statistics to Growth...
                MatchRankToGrowth();

                RaiseValuesChanged();
            }
        }
        get => growth;
    }

    public override int Index
    {
        set
        {
            if (index == value)
                return;
            // Any value is accepted, including -1 or a position outside ReferenceCollection; the
            // caches then come out empty because IsValid fails.
            index = value;

            CacheAll();

            RaiseValuesChanged();
        }
        get => index;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool IsActive
    {
        set { }
        get => true;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int Order => 0;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<string, float> PhysicsPropertiesModifiers
    {
        set { }
        get => cachedPhysicalProperties;
    }

    public override int Rank
    {
        set
        {
            // rank is nullable, so the first assignment, even of 0, gets past this check while the
            // getter already reports 0.
            if (rank == value)
                return;

            // Update, if possible...
            if (ReferenceCollection != null && 0 <= Index && Index < ReferenceCollection.Count)
            {
                // Clamped to the table's rank range: with MinimumRank 1 and MaximumRank 10,
                // assigning 15 stores 10 and -2 stores 1. With no valid entry the assignment is
                // dropped entirely.
                var newRank = Math.Min(Math.Max(value, ReferenceCollection[Index].StatisticsTable.MinimumRank), ReferenceCollection[Index].StatisticsTable.MaximumRank);
                if (newRank == rank)
                    return;

                var oldValue = rank;
                rank = newRank;

                // Apply Statistics to Growth...
                MatchGrowthToRank();

                // A previous null rank is passed as 0, so the first assignment applies trait rows
                // from rank 0 up to the new rank.
                OnRankChanged(oldValue ?? 0, rank ?? 0);

                // OnRankChanged clears three caches, so CacheAll must follow it before any
                // listener reads them.
                CacheAll();

                RaiseValuesChanged();
            }
        }
        get => rank ?? 0;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<string, float> ScaleModifiers
    {
        set { }
        get => cachedScaleModifiers;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<int, int> SkillTypes
    {
        set { }
        get => cachedSkillTypes;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Slot => null;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<int, int> TileTags
    {
        set { }
        get => cachedTileTags;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<string, int> ValueModifiers
    {
        set { }
        get => cachedValueModifiers;
    }

    /// <summary>
    /// When true, CacheValueModifiers also fills in defaults plus the rank and growth entries, and
    /// the Growth setter writes growth into the cache directly.
    /// </summary>
    protected virtual bool IncludeAllStatistics => false;

    protected virtual bool IsRankAgnostic => false;

    protected abstract BulkObservableCollection<T> ReferenceCollection { get; }

    #endregion

    /// <summary>
    /// Each cache is built in its own try, so a failing generator leaves only that dictionary empty
    /// instead of keeping values from the previous Index or Rank.
    /// </summary>
    protected virtual void CacheAll()
    {
        try
        {
            cachedValueModifiers = CacheValueModifiers();
        }
        catch
        {
            cachedValueModifiers = [];
        }
        try
        {
            cachedPhysicalProperties = CachePhysicalProperties();
        }
        catch
        {
            cachedPhysicalProperties = [];
        }
        try
        {
            cachedEquipmentSlots = CacheEquipmentSlots();
        }
        catch
        {
            cachedEquipmentSlots = [];
        }
        try
        {
            cachedItemTypes = CacheItemTypes();
        }
        catch
        {
            cachedItemTypes = [];
        }
        try
        {
            cachedScaleModifiers = CacheScaleModifiers();
        }
        catch
        {
            cachedScaleModifiers = [];
        }
        try
        {
            cachedSkillTypes = CacheSkillTypes();
        }
        catch
        {
            cachedSkillTypes = [];
        }
        try
        {
            cachedTileTags = CacheTileTags();
        }
        catch
        {
            cachedTileTags = [];
        }
    }

    protected virtual Dictionary<int, int> CacheEquipmentSlots()
    {
        // Empty when Index is out of range, when the entry is not an ITraitTableProvider, or when
        // its TraitTable is null; the other trait-based caches below follow the same pattern.
        return (IsValid() ? (ReferenceCollection[index] as ITraitTableProvider)?.TraitTable?.GenerateEquipmentSlotsModifiers(Rank) : null) ?? new Dictionary<int, int>();
    }

    protected virtual Dictionary<int, int> CacheItemTypes()
    {
        return (IsValid() ? (ReferenceCollection[index] as ITraitTableProvider)?.TraitTable?.GenerateItemTypesModifiers(Rank) : null) ?? new Dictionary<int, int>();
    }

    protected virtual Dictionary<string, float> CachePhysicalProperties()
    {
        return (IsValid() ? (ReferenceCollection[index] as ITraitTableProvider)?.TraitTable?.GeneratePhysicalPropertiesModifiers(Rank) : null) ?? new Dictionary<string, float>();
    }

    protected virtual Dictionary<string, float> CacheScaleModifiers()
    {
        return (IsValid() ? (ReferenceCollection[index] as ITraitTableProvider)?.TraitTable?.GenerateScaleModifiers(Rank) : null) ?? new Dictionary<string, float>();
    }

    protected virtual Dictionary<int, int> CacheSkillTypes()
    {
        return (IsValid() ? (ReferenceCollection[index] as ITraitTableProvider)?.TraitTable?.GenerateSkillTypesModifiers(Rank) : null) ?? new Dictionary<int, int>();
    }

    protected virtual Dictionary<int, int> CacheTileTags()
    {
        return (IsValid() ? (ReferenceCollection[index] as ITraitTableProvider)?.TraitTable?.GenerateTileTagsModifiers(Rank) : null) ?? new Dictionary<int, int>();
    }

    protected virtual Dictionary<string, int> CacheValueModifiers()
    {
        var combinedValueModifiers = new Dictionary<string, int>();

        if (IsValid())
        {
            var provider = ReferenceCollection[Index];

            // Only the first row whose Rank equals the current Rank is used, as the break below
            // ends the search. Columns and values pair by position up to the shorter list.
            for (var i = 0; i < provider.StatisticsTable.Rows.Count; i++)
            {
                var statisticsRow = provider.StatisticsTable.Rows[i];
                if (statisticsRow.Rank == Rank)
                {
                    var columns = new List<string>(provider.StatisticsTable.Columns);
                    var values = new List<int>(statisticsRow.Values);
                    for (var j = 0; j < columns.Count && j < values.Count; j++)
                    {
                        var statisticName = columns[j];
                        var statisticValue = values[j];

                        // Restrictions...
                        if (!string.IsNullOrEmpty(statisticName))
                        {
                            // Rank and growth columns are not taken from the row;
                            // IncludeAllStatistics adds them from the live Rank and Growth
                            // instead.
                            if (statisticName == RankFormulaName || statisticName == GrowthFormulaName)
                                continue;

                            // Stored statistics get a max_ prefix and repeated names are summed:
                            // columns hp, atk, atk with values 50, 3, 2, where only hp is stored,
                            // give max_hp 50 and atk 5.
                            if (StoreStatistics.ContainsKey(statisticName))
                                statisticName = $"max_{statisticName}";

                            if (!combinedValueModifiers.ContainsKey(statisticName))
                                combinedValueModifiers.Add(statisticName, statisticValue);
                            else
                                combinedValueModifiers[statisticName] += statisticValue;
                        }
                    }
                    break;
                }
            }

            // Combine default Statistics and Growth...
            if (IncludeAllStatistics && !string.IsNullOrEmpty(RankFormulaName) && !string.IsNullOrEmpty(GrowthFormulaName))
            {
                foreach (var statistic in AllStatistics)
                {
                    var statisticName = statistic.Key;
                    if (!StoreStatistics.ContainsKey(statisticName) && !statisticName.StartsWith("max_"))
                    {
                        if (!combinedValueModifiers.ContainsKey(statisticName))
                            combinedValueModifiers.Add(statisticName, statistic.Value.DefaultValue);
                    }
                }
                // Set after the defaults so the live Growth and Rank replace any default under
                // those names.
                combinedValueModifiers[GrowthFormulaName] = Growth;
                combinedValueModifiers[RankFormulaName] = Rank;
            }

            // And add Trait Modifiers
            if (provider is ITraitTableProvider traitTableProvider)
            {
                // Trait modifiers are merged last through AddOrIncrement, on top of the rank row
                // and defaults; a null TraitTable contributes nothing.
                var additiveTraitModifiers = traitTableProvider.TraitTable?.GenerateValueModifiers(Rank, IsRankAgnostic) ?? [];
                foreach (var statisticName in additiveTraitModifiers)
                {
                    combinedValueModifiers.AddOrIncrement(statisticName.Key, statisticName.Value);
                }
            }
        }
        return combinedValueModifiers;
    }

    protected override bool IsValid()
    {
        return 0 <= Index && Index < ReferenceCollection.Count;
    }

    protected virtual void OnRankChanged(int oldRank, int newRank)
    {
        // Dropped here and refilled by the CacheAll call the Rank setter makes right after this
        // method.
        cachedEquipmentSlots = null;
        cachedItemTypes = null;
        cachedSkillTypes = null;

        var provider = ReferenceCollection[Index];
        if (provider is ITraitTableProvider traitTableProvider)
        {
            // Bounds are inclusive and order-independent: moving from 3 to 5 or from 5 to 3 both
            // apply rows of rank 3, 4 and 5.
            var lowerBound = Math.Min(oldRank, newRank);
            var upperBound = Math.Max(oldRank, newRank);
            for (var i = 0; i < traitTableProvider.TraitTable.Rows.Count; i++)
            {
                var traitRow = traitTableProvider.TraitTable.Rows[i];
                if (traitRow.Rank >= lowerBound && traitRow.Rank <= upperBound)
                {
                    // Update Switch or Variable...
                    if (traitRow.IsGlobalSwitch && 0 <= traitRow.TraitIndex && traitRow.TraitIndex < GameAgent.GlobalData.Switches.Length)
                    {
                       // Switch, variable and skill handling are exclusive branches; a switch or
                       // variable row whose TraitIndex is out of range falls through to the later
                       // checks.
                       GameAgent.GlobalData.Switches[traitRow.TraitIndex] = traitRow.IsFlagSet;
                    }
                    else if (traitRow.IsGlobalVariable && 0 <= traitRow.TraitIndex && traitRow.TraitIndex < GameAgent.GlobalData.Variables.Length)
                    {
                       GameAgent.GlobalData.Variables[traitRow.TraitIndex].Value = traitRow.Formula;
                    }

                    // Update Skill if it's a Skill...
                    else if (traitRow.IsSkill)
                    {
                        var skillRank = traitRow.IsRank ? traitRow.ValueModifier : 0;
                        var skillGrowth = traitRow.IsGrowth ? traitRow.ValueModifier : 0;
                        RaiseSkillChanged(new SkillChangedEventArgs(traitRow.TraitIndex, skillRank, skillGrowth));
                    }
                }
            }
        }
    }

    private void MatchRankToGrowth()
    {
        // The flag stops re-entry: each Rank++ or Rank-- below runs the Rank setter, whose
        // MatchGrowthToRank call then returns at once instead of pulling growth back into the new
        // rank's band.
        if (Index < 0 || Index >= ReferenceCollection.Count || isUpdatingRankOrGrowth)
            return;

        try
        {
            isUpdatingRankOrGrowth = true;

            var stats = ReferenceCollection[Index].StatisticsTable;
            while (true)
            {
                // Thresholds come from the growth column. With 0, 100 and 250 for ranks 1 to 3 and
                // MaximumRank 3, growth 300 at rank 1 climbs to 2, then 3, where int.MaxValue
                // stops it; growth exactly 100 at rank 1 stays, as the test is strict.
                var currentRankValue = stats.GetStatisticValue(Rank, stats.Columns[StatisticsRow.GrowthIndex]);
                var nextRankValue = Rank >= stats.MaximumRank ? int.MaxValue : stats.GetStatisticValue(Rank + 1, stats.Columns[StatisticsRow.GrowthIndex]);

                // Descent stops at StartingRank rather than MinimumRank. Every step runs the full
                // Rank setter, so each one applies trait rows, rebuilds caches and raises
                // ValuesChanged.
                if (growth > nextRankValue && Rank < stats.MaximumRank)
                    Rank++;
                else if (growth < currentRankValue && Rank > stats.StartingRank)
                    Rank--;
                else
                    break;
            }
        }
        catch (Exception)
        {

        }
        finally
        {
            // Any exception ends the walk with Rank wherever it stopped; the flag is still cleared
            // here.
            isUpdatingRankOrGrowth = false;
        }
    }
    private void MatchGrowthToRank()
    {
        if (Index < 0 || Index >= ReferenceCollection.Count || isUpdatingRankOrGrowth)
            return;
        
        try
        {
            isUpdatingRankOrGrowth = true;

            var stats = ReferenceCollection[Index].StatisticsTable;
            if (stats != null && stats.Columns != null && stats.Columns.Count > 1)
            {
                var currentRankValue = stats.GetStatisticValue(Rank, stats.Columns[StatisticsRow.GrowthIndex]);
                var nextRankValue = Rank >= stats.MaximumRank ? int.MaxValue : stats.GetStatisticValue(Rank + 1, stats.Columns[StatisticsRow.GrowthIndex]);

                // Growth outside the band from this rank's threshold to the next is reset to this
                // rank's threshold: at rank 2 with 100 and 250, growth 400 becomes 100. The field
                // is written so the Growth setter's rank walk and event are not triggered.
                if (growth < currentRankValue || growth > nextRankValue)
                    growth = currentRankValue; // Bypass
            }
        }
        catch (Exception)
        {

        }
        finally
        {
            isUpdatingRankOrGrowth = false;
        }
    }
    
    #region Fields

    Dictionary<int, int> cachedEquipmentSlots = [];
    Dictionary<int, int> cachedItemTypes = [];
    Dictionary<string, float> cachedPhysicalProperties = [];
    Dictionary<string, float> cachedScaleModifiers = [];
    Dictionary<int, int> cachedSkillTypes = [];
    Dictionary<int, int> cachedTileTags = [];
    Dictionary<string, int> cachedValueModifiers = [];
    int growth;
    /// <summary>
    /// -1 selects no entry until Index is set.
    /// </summary>
    int index = -1;
    bool isUpdatingRankOrGrowth = false;
    int? rank;

    #endregion
}

/*
 * Supplies the modifiers of one status effect, chosen by Index from the database's StatusEffects,
 * and drives the timed effects attached to it. Changing Index rebuilds every cache from the
 * effect's EnterEffectTable and raises ValuesChanged; rank plays no part. Setup turns a table's
 * occurrence rows into TraitEffectInstance objects, and the Instances setter forwards each
 * instance's TraitEffectOccurred event with the status effect attached. Update advances all
 * instances, drops finished ones and reports when the whole effect is over, so Setup has to run
 * before Update has anything to advance.
 */
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers;

public class StatusEffectStatisticsProvider : BaseStatisticsProvider, ITraitEffectOccurrenceProvider, IStatisticsProvider
{
    #region Fields

    Dictionary<int, int> cachedEquipmentSlots = [];
    Dictionary<int, int> cachedItemTypes = [];
    Dictionary<string, float> cachedPhysicalProperties = [];
    Dictionary<string, float> cachedScaleModifiers = [];
    Dictionary<int, int> cachedSkillTypes = [];
    Dictionary<int, int> cachedTileTags = [];
    Dictionary<string, int> cachedValueModifiers = [];
    int index = -1;
    /// <summary>
    /// Owned list that the Instances setter empties and refills in place rather than replacing.
    /// </summary>
    List<TraitEffectInstance> instances = [];
    Dictionary<string, int> values = [];

    #endregion

    #region Properties

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<int, int> EquipmentSlots
    {
        set { }
        get => cachedEquipmentSlots;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int Growth { set; get; }

    public override int Index
    {
        set
        {
            if (index == value)
                return;
            index = value;

            // Rebuilt before ValuesChanged so listeners see the new effect's modifiers; instances
            // built by Setup are left as they are.
            CacheAll();

            RaiseValuesChanged();
        }
        get => index;
    }

    public IReadOnlyList<TraitEffectInstance> Instances
    {
        set
        {
            // Assigning the current list object does nothing. Otherwise every old instance is
            // unsubscribed before the list is cleared, so replaced instances stop forwarding
            // occurrences; null leaves the list empty.
            if (instances == value) return;

            // Unsubscribe from all old events...
            foreach (var instance in instances)
            {
                instance.TraitEffectOccurred -= OnTraitEffectOccurred;
            }

            // Clear old
            instances.Clear();

            // And replace with new...
            if (value != null)
            {
                foreach (var instance in value)
                {
                    instances.Add(instance);

                    // Subscribe to new events...
                    instance.TraitEffectOccurred += OnTraitEffectOccurred;
                }
            }
        }
        get => instances;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool IsActive
    {
        set { }
        get => true;
    }

    public bool IsEndingWithSingleInstance => StatusEffect?.EndsAfterAnyOngoingTraitEffectFinishes ?? false;

    public bool IsSourceEquipment { get; set; }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<int, int> ItemTypes
    {
        set { }
        get => cachedItemTypes;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool IsTransient
    {
        set { }
        get => false;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int Order => 1;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override IReadOnlyDictionary<string, float> PhysicsPropertiesModifiers
    {
        set { }
        get => cachedPhysicalProperties;
    }

    public override int Rank
    {
        // Status effects have no rank: assignments are ignored and 0 is reported.
        set
        {
            // Nothing
        }
        get => 0;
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

    /// <summary>
    /// Looked up again on every access, so it follows Index; IsValid and the caches treat null as
    /// no effect.
    /// </summary>
    public StatusEffect StatusEffect => RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(Index);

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

    public IReadOnlyDictionary<string, int> Values
    {
        set
        {
            if (values == value) 
                return;
            
            // Incoming entries are copied into this provider's own dictionary rather than keeping
            // the caller's, then passed through IncludeMissingValues with 0.
            values.Clear();
            foreach (var statisticName in value)
            {
                values.Add(statisticName.Key, statisticName.Value);
            }
            values = values.IncludeMissingValues(0);
        }
        get => values;
    }

    #endregion

    #region Events

    public event EventHandler TraitsEffectEnded;
    public event EventHandler<TraitEffectOccurrenceArgs> TraitEffectOccurred;

    #endregion

    /// <summary>
    /// No call here is wrapped in a try, so an exception from any generator reaches the Index
    /// setter before ValuesChanged is raised.
    /// </summary>
    protected virtual void CacheAll()
    {
        cachedEquipmentSlots = CacheCounts(TraitType.EquipmentSlot);
        cachedItemTypes = CacheCounts(TraitType.ItemType);
        cachedPhysicalProperties = CachePhysicalProperties();
        cachedScaleModifiers = CacheScaleModifiers();
        cachedSkillTypes = CacheCounts(TraitType.SkillType);
        cachedTileTags = CacheTileTags();
        cachedValueModifiers = CacheValueModifiers();
    }

    /// <summary>
    /// Counts the enter table's rows of the type by their index: +1 for each add row and -1 for
    /// each remove row, as the tile tags are counted.
    /// </summary>
    protected Dictionary<int, int> CacheCounts(TraitType traitType)
    {
        Dictionary<int, int> counts = [];
        // Only the trait type is filtered on; without a status effect or enter table the loop sees
        // an empty sequence and the result is empty.
        foreach (var row in StatusEffect?.EnterEffectTable?.Rows.Where(row => row.TraitType == traitType) ?? [])
            counts.AddOrIncrement(row.TraitIndex, row.IsAdd ? 1 : -1);
        return counts;
    }

    protected virtual Dictionary<string, float> CachePhysicalProperties()
    {
        // The enter table's generators take no rank, so these caches depend only on which effect
        // Index selects; a missing effect or table gives an empty dictionary.
        return StatusEffect?.EnterEffectTable?.GeneratePhysicalPropertiesModifiers() ?? [];
    }

    protected Dictionary<string, float> CacheScaleModifiers()
    {
        return StatusEffect?.EnterEffectTable?.GenerateScaleModifiers() ?? [];
    }

    protected virtual Dictionary<int, int> CacheTileTags()
    {
        return StatusEffect?.EnterEffectTable?.GenerateTileTagsModifiers() ?? [];
    }

    protected Dictionary<string, int> CacheValueModifiers()
    {
        return StatusEffect?.EnterEffectTable?.GenerateValueModifiers() ?? [];
    }

    protected override bool IsValid() => StatusEffect != null;

    private void OnTraitEffectOccurred(object sender, TraitEffectOccurrenceArgs args)
    {
        // The sender stays the originating instance, while the arguments go through
        // IncludeStatusEffect with the current effect before being raised.
        TraitEffectOccurred?.Invoke(sender, args.IncludeStatusEffect(StatusEffect));
    }

    public void Setup(TraitEffectTable table, StatisticsContainer targetContainer)
    {
        var effectInstances = new List<TraitEffectInstance>();
        // Formulas can read this provider's Values under the empty name and the target's current
        // statistics under Target.
        var searchableValues = new Dictionary<string, IReadOnlyDictionary<string, int>>()
        {
            { string.Empty, values },
            { "Target", targetContainer.Current }
        };

        for (var i = 0; i < table.Rows.Count; i++)
        {
            var traitEffectRow = table.Rows[i];

            // Only add if it's an Occurrence (Timely) Effect...
            if (traitEffectRow.UsesOccurrences)
            {
                // Rows without UsesOccurrences are skipped; each remaining row becomes one
                // instance whose frequency formula is evaluated once, here.
                var newInstance = new TraitEffectInstance()
                {
                    EffectOngoingFrequency = traitEffectRow.OccurrenceFrequencyFormula.EvaluateFormulaAsFloatingPoint(searchableValues, 0),
                    EffectOngoingType = traitEffectRow.OccurrenceFrequencyType,
                    Formula = traitEffectRow.Formula,
                    FormulaName = traitEffectRow.FormulaName,
                    IsEnding = !traitEffectRow.IsOccurrenceUnending,
                    IsPublished = traitEffectRow.IsPublished,
                    Values = Values
                };
                // Ending type and value are only set for rows that end; unending rows leave them
                // at the instance's defaults.
                if (!traitEffectRow.IsOccurrenceUnending)
                {
                    newInstance.EffectEndingType = traitEffectRow.OccurrenceEndType;
                    newInstance.EffectEndingValue = traitEffectRow.OccurrenceEndFormula.EvaluateFormulaAsFloatingPoint(searchableValues, 0);
                }

                effectInstances.Add(newInstance);
            }

            // Assigned on every pass of the row loop, so each pass unsubscribes and re-adds all
            // instances collected so far; after the last row the list and subscriptions match
            // every occurrence row.
            Instances = effectInstances;
        }
    }

    /// <returns>True if the effect has ended.</returns>
    public bool Update(TraitEffectOccurrence occurrenceType, float value)
    {
        // Update first
        Instances.ForEach(i => i.Update(occurrenceType, value));

        // Then cleanup the instances that are finished.
        var activeInstances = new List<TraitEffectInstance>();
        // All instances are advanced before any is removed. With three instances of which one
        // finishes, the other two are kept and false is returned, unless the effect ends after any
        // instance finishes, in which case TraitsEffectEnded fires and true is returned.
        var wasAnyInstanceFinished = false;
        for (var i = 0; i < Instances.Count; i++)
        {
            var instance = Instances[i];
            if (!wasAnyInstanceFinished && instance.IsFinished)
            {
                wasAnyInstanceFinished = true;
            }
            if (!instance.IsFinished)
            {
                activeInstances.Add(instance);
            }
        }
        if (wasAnyInstanceFinished)
        {
            // Going through the setter also unsubscribes the finished instances. The end check
            // only runs when something finished in this call, so an empty list with nothing
            // finishing returns false.
            Instances = activeInstances;
            if (IsEndingWithSingleInstance || activeInstances.Count == 0)
            {
                // If any of this specific instance is finished, and no instances are ongoing,
                // we will end the entire State, since at the moment we don't want to support
                // Ending a single instance or Ending this specific instance.
                TraitsEffectEnded?.Invoke(this, EventArgs.Empty);
                return true;
            }
        }

        return false;
    }
}

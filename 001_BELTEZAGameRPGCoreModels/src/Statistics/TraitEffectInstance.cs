/*
 * Tracks the run-time counters of one trait effect. Update adds each amount to an ongoing counter,
 * which raises TraitEffectOccurred once per full frequency period, and to an ending counter, which
 * decides IsFinished.
 */
using System.Collections.Generic;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Statistics;

public class TraitEffectInstance : Observable
{
    public TraitEffectInstance()
    {

    }

    public TraitEffectInstance(TraitEffectRow row, IStatisticsContainer container)
    {
        // An unending occurrence leaves IsEnding false, so IsFinished stays false.
        IsEnding = !row.IsOccurrenceUnending;
    }

    public float EffectEndingCounter { get; set; }

    public TraitEffectOccurrence EffectEndingType { get; set; }

    public float EffectEndingValue { get; set; }

    public float EffectOngoingCounter { get; set; }

    public float EffectOngoingFrequency { get; set; }
    public TraitEffectOccurrence EffectOngoingType { get; set; }

    public string Formula { get; set; }
    public string FormulaName { get; set; }

    public bool IsEnding { get; set; }

    /// <summary>
    /// The test is strictly greater: with EffectEndingValue 3, a counter of exactly 3 is not
    /// finished but 3.5 is.
    /// </summary>
    public bool IsFinished => IsEnding && EffectEndingCounter > EffectEndingValue;

    public bool IsPublished { get; set; }

    public IReadOnlyDictionary<string, int> Values { get; set; }

    public event System.EventHandler<TraitEffectOccurrenceArgs> TraitEffectOccurred;

    public void Update(TraitEffectOccurrence occurrenceType, float value)
    {
        if (occurrenceType == EffectOngoingType)
        {
            EffectOngoingCounter += value;
            // Drains whole periods: frequency 2 and counter 5 fire twice and leave 1. A frequency
            // of zero or below fires nothing.
            while (EffectOngoingFrequency > 0 && EffectOngoingCounter >= EffectOngoingFrequency)
            {
                // The counter drains even when FormulaName is empty, so periods pass without an
                // event.
                if (!string.IsNullOrEmpty(FormulaName))
                {
                    TraitEffectOccurred?.Invoke(this,
                        new TraitEffectOccurrenceArgs(FormulaName, Formula, Values, IsPublished));
                }
                EffectOngoingCounter -= EffectOngoingFrequency;
            }
        }

        if (!IsEnding || occurrenceType != EffectEndingType)
        {
            return;
        }

        EffectEndingCounter += value;
    }
}

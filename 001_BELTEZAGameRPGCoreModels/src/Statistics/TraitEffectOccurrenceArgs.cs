/*
 * Passes one trait effect firing to event handlers: the formula name, the formula text, the values
 * and the published flag. IncludeStatusEffect attaches the effect afterwards and returns the same
 * instance for chaining; until it is called, StatusEffect is null.
 */
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Statistics;

public class TraitEffectOccurrenceArgs : EventArgs
{
    public TraitEffectOccurrenceArgs(string formulaName, string formula, IReadOnlyDictionary<string, int> values, bool isPublished)
    {
        FormulaName = formulaName;
        Formula = formula;
        IsPublished = isPublished;
        Values = values;
    }
    public string Formula { get; }
    public string FormulaName { get; }
    public bool IsPublished { get; }
    public StatusEffect StatusEffect { get; private set; }
    public IReadOnlyDictionary<string, int> Values { get; }

    public TraitEffectOccurrenceArgs IncludeStatusEffect(StatusEffect statusEffect)
    {
        StatusEffect = statusEffect;
        return this;
    }
}

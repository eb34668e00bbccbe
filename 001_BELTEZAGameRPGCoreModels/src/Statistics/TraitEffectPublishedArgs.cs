/*
 * Carries the integer result for a named formula along with its published flag.
 * IncludeStatusEffect sets StatusEffect on this same object and returns it for chaining.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics;

public class TraitEffectPublishedArgs
{
    public TraitEffectPublishedArgs(string formulaName, int result, bool isPublished)
    {
        FormulaName = formulaName;
        Result = result;
        IsPublished = isPublished;
    }

    public string FormulaName { get; }
    public bool IsPublished { get; }
    public int Result { get; }
    public StatusEffect StatusEffect { get; private set; }

    public TraitEffectPublishedArgs IncludeStatusEffect(StatusEffect statusEffect)
    {
        StatusEffect = statusEffect;
        return this;
    }
}

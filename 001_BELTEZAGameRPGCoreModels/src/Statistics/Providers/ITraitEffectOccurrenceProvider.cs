/*
 * Extends a statistics provider with trait effect instances. Setup takes a TraitEffectTable and a
 * target StatisticsContainer. Update takes an occurrence kind and a value and returns a bool.
 * Events report each effect occurrence and the end of effects.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public interface ITraitEffectOccurrenceProvider : IStatisticsProvider
    {
        IReadOnlyList<TraitEffectInstance> Instances { get; set; }
        bool IsEndingWithSingleInstance { get; }
        IReadOnlyDictionary<string, int> Values { get; set; }

        event EventHandler? TraitsEffectEnded;
        event EventHandler<TraitEffectOccurrenceArgs>? TraitEffectOccurred;

        void Setup(TraitEffectTable table, StatisticsContainer targetContainer);
        bool Update(TraitEffectOccurrence occurrenceType, float value);
    }
}

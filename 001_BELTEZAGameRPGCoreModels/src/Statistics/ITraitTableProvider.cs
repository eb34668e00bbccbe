/*
 * Marks a type that holds a nullable TraitTable that callers can read and replace.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public interface ITraitTableProvider
    {
        TraitTable? TraitTable { get; set; }
    }
}

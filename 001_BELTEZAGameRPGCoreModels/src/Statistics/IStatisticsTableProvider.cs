/*
 * Marks a type that holds a nullable StatisticsTable that callers can read and replace.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public interface IStatisticsTableProvider
    {
        StatisticsTable? StatisticsTable { get; set; }
    }
}

/*
 * Marks a type that holds a nullable StatisticsContainer that callers can read and replace.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public interface IStatisticsContainer
    {
        StatisticsContainer? Statistics { get; set; }
    }
}

/*
 * Orders statistics rows by ascending Rank, through one shared comparer instance.
 */
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Statistics;

public class SortedStatisticsRowComparison : IComparer<StatisticsRow>
{
    public static SortedStatisticsRowComparison Instance { get; } = new();

    public int Compare(StatisticsRow x, StatisticsRow y) => x.Rank.CompareTo(y.Rank);
}

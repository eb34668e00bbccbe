/*
 * Keeps statistics rows keyed by rank, with named Columns whose positions index into each row's
 * Values. Both lookups scan Rows for the first row with a matching rank and then find the column
 * by name. They return zero, or do nothing, when either the rank or the column is missing. Sort
 * puts rows in ascending rank order, which MinimumRank relies on because it reads the first row.
 */
using System.Collections.Generic;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Statistics;

public class StatisticsTable : Observable
{
    private List<string> columns = new();
    private int growthIndex = -1;
    private int maximumRank = -1;
    private int rankIndex = -1;
    private BulkObservableCollection<StatisticsRow> rows = new();
    private int startingRank;

    public List<string> Columns
    {
        get => columns;
        set => UpdateProperty(ref columns, value);
    }

    public int GrowthIndex
    {
        get => growthIndex;
        set => UpdateProperty(ref growthIndex, value);
    }

    public int MaximumRank
    {
        get => maximumRank;
        set => UpdateProperty(ref maximumRank, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int MinimumRank => Rows?.Count > 0 ? Rows[0].Rank : StartingRank;

    public int RankIndex
    {
        get => rankIndex;
        set => UpdateProperty(ref rankIndex, value);
    }

    public BulkObservableCollection<StatisticsRow> Rows
    {
        get => rows;
        set => UpdateProperty(ref rows, value);
    }

    public int StartingRank
    {
        get => startingRank;
        set => UpdateProperty(ref startingRank, value);
    }

    public int GetStatisticValue(int rank, string formulaName)
    {
        StatisticsRow row = null;
        // If Rows is null the comparison is false, so the loop is skipped and the call returns 0.
        // With duplicate ranks only the first match is used.
        for (var i = 0; i < Rows?.Count; i++)
        {
            if (Rows[i].Rank != rank)
            {
                continue;
            }

            row = Rows[i];
            break;
        }

        if (row == null)
        {
            return 0;
        }

        var index = Columns.IndexOf(formulaName);
        if (index < 0)
        {
            return 0;
        }

        // The row must hold at least index + 1 values; the column position comes from Columns, not
        // from the row itself.
        return row.Values[index];
    }

    public void SetStatisticsValue(int rank, string formulaName, int value)
    {
        StatisticsRow row = null;
        // Same first-match rank scan as GetStatisticValue; an unknown rank or column leaves the
        // table unchanged.
        for (var i = 0; i < Rows?.Count; i++)
        {
            if (Rows[i].Rank != rank)
            {
                continue;
            }

            row = Rows[i];
            break;
        }

        if (row == null)
        {
            return;
        }

        var index = Columns.IndexOf(formulaName);
        if (index < 0)
        {
            return;
        }

        row.Values[index] = value;
    }

    public void Sort() => Rows.Sort(SortedStatisticsRowComparison.Instance);
}

/*
 * Stores one statistics row as a list of integers: position 0 holds the rank, position 1 the
 * growth, and any further columns follow by position.
 */
using System.Collections.ObjectModel;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Statistics;

public class StatisticsRow : Observable
{
    public const int GrowthIndex = 1;
    public const int RankIndex = 0;

    private ObservableCollection<int> values = new();

    /// <summary>
    /// Both JSON serializers skip Growth and Rank, so these two values are saved only inside
    /// Values.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Growth
    {
        get => Values.Count > 1 ? Values[GrowthIndex] : 0;
        set
        {
            // Pads with zeros before writing so the index is in range; for example, setting Growth
            // on an empty list adds two zeros first, leaving Rank at 0.
            while (!(Values.Count > 1))
            {
                Values.Add(0);
            }

            Values[GrowthIndex] = value;
            RaisePropertyChanged();
        }
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Rank
    {
        get => Values.Count > 0 ? Values[RankIndex] : 0;
        set
        {
            while (!(Values.Count > 0))
            {
                Values.Add(0);
            }

            Values[RankIndex] = value;
            RaisePropertyChanged();
        }
    }

    public ObservableCollection<int> Values
    {
        get => values;
        set => UpdateProperty(ref values, value);
    }
}

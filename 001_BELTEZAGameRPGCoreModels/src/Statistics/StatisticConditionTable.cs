namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    /// <summary>
    /// The conditions that govern entry into a status effect.
    /// </summary>
    public class StatisticConditionTable
    {
    }
}

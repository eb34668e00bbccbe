/*
 * Names the four categories of statistic: core, rank, growth and store.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public enum StatisticCategoryType
    {
        Core,
        Rank,
        Growth,
        Store
    }
}

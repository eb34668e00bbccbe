using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Hero
    /// </summary>
    public enum HeroBattleSummaryProperty
    {
        /// <summary>
        /// The hero unique ID
        /// </summary>
        [Description("Hero Unique ID")]
        HeroUniqueID,
        /// <summary>
        /// The Statistics count before battle
        /// </summary>
        [Description("Statistics Count - Before")]
        StatisticsBeforeCount,
        /// <summary>
        /// The statistics value before battle by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Value at Index - Before")]
        StatisticsBeforeValueByIndex,
        /// <summary>
        /// The statistics value before battle by formula name [0..)
        /// </summary>
        [Description("Statistic Value by Formula Name - Before")]
        StatisticsBeforeValueByFormulaName,
        /// <summary>
        /// The statistics formula name before battle by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Formula Name at Index - Before")]
        StatisticsBeforeFormulaNameByIndex,
        /// <summary>
        /// The Statistics count after battle
        /// </summary>
        [Description("Statistics Count - After")]
        StatisticsAfterCount,
        /// <summary>
        /// The statistics value after battle by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Value at Index - After")]
        StatisticsAfterValueByIndex,
        /// <summary>
        /// The statistics value after battle by formula name [0..)
        /// </summary>
        [Description("Statistic Value by Formula Name - After")]
        StatisticsAfterValueByFormulaName,
        /// <summary>
        /// The statistics formula name after battle by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Formula Name at Index - After")]
        StatisticsAfterFormulaNameByIndex,
        /// <summary>
        /// The Statistics count difference
        /// </summary>
        [Description("Statistics Count - Difference")]
        StatisticsDifferenceCount,
        /// <summary>
        /// The statistics value difference by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Value at Index - Difference")]
        StatisticsDifferenceValueByIndex,
        /// <summary>
        /// The statistics value difference by formula name [0..)
        /// </summary>
        [Description("Statistic Value by Formula Name - Difference")]
        StatisticsDifferenceValueByFormulaName,
        /// <summary>
        /// The statistics formula name difference by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Formula Name at Index - Difference")]
        StatisticsDifferenceFormulaNameByIndex,
    }
}

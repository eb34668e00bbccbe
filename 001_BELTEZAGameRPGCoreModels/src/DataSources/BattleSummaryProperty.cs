using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Represents a property of a battle summary.
    /// </summary>
    public enum BattleSummaryProperty
    {
        /// <summary>
        /// The amount of money earned from this battle.
        /// </summary>
        Money,

        /// <summary>
        /// The amount of equipment gained from this battle.
        /// </summary>
        [Description("Equipment Count")]
        EquipmentCount,

        /// <summary>
        /// The unique ID of a piece of equipment gained from this battle.
        /// </summary>
        [Description("Equipment Unique ID")]
        EquipmentUniqueID,

        /// <summary>
        /// The amount of hero summaries gained from this battle.
        /// </summary>
        [Description("Hero Summary Count")]
        HeroSummariesCount,

        /// <summary>
        /// The unique ID of a hero summary gained from this battle.
        /// </summary>
        [Description("Hero Summary Unique ID")]
        HeroSummaryUniqueID,

        /// <summary>
        /// The amount of items gained from this battle.
        /// </summary>
        [Description("Item Count")]
        ItemCount,

        /// <summary>
        /// The unique ID of an item gained from this battle.
        /// </summary>
        [Description("Item Unique ID")]
        ItemUniqueID,

        /// <summary>
        /// The statistics count of this battle summary.
        /// </summary>
        [Description("Statistics Count")]
        StatisticsCount,

        /// <summary>
        /// The statistics value by index of this battle summary.
        /// </summary>
        [Description("Statistic Value at Index")]
        StatisticsValueByIndex,

        /// <summary>
        /// The statistics value by formula name of this battle summary.
        /// </summary>
        [Description("Statistic Value by Formula Name")]
        StatisticsValueByFormulaName,

        /// <summary>
        /// The statistics formula name by index of this battle summary.
        /// </summary>
        [Description("Statistic Formula Name at Index")]
        StatisticsFormulaNameByIndex,
    }
}

using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Represents a property of a class.
    /// </summary>
    public enum ClassProperty
    {
        /// <summary>
        /// The name of the class.
        /// </summary>
        [Description("Name")]
        Name,

        /// <summary>
        /// The value of the statistic at a specified index.
        /// </summary>
        [Description("Statistic Value at Index")]
        StatisticsValueByIndex,

        /// <summary>
        /// The value of the statistic with a specified formula name.
        /// </summary>
        [Description("Statistic Value by Formula Name")]
        StatisticsValueByFormulaName,

        /// <summary>
        /// The formula name of the statistic at a specified index.
        /// </summary>
        [Description("Statistic Formula Name at Index")]
        StatisticsFormulaNameByIndex,

        /// <summary>
        /// The count of statistics in this resource.
        /// </summary>
        [Description("Statistic Count")]
        StatisticsCount,

        /// <summary>
        /// The tag of the class.
        /// </summary>
        [Description("Tag")]
        Tag,
    }
}

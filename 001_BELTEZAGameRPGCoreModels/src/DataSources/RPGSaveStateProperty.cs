using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Save State
    /// </summary>
    public enum RPGSaveStateProperty
    {
        /// <summary>
        /// The name
        /// </summary>
        [Description("Name")]
        Name,
        /// <summary>
        /// The index
        /// </summary>
        [Description("Index")]
        Index,
        /// <summary>
        /// The elapsed total seconds
        /// </summary>
        [Description("Play Time - Total Seconds")]
        ElapsedTotalSeconds,
        /// <summary>
        /// The created year
        /// </summary>
        [Description("Created - Year")]
        CreatedYear,
        /// <summary>
        /// The created month
        /// </summary>
        [Description("Created - Month")]
        CreatedMonth,
        /// <summary>
        /// The created day
        /// </summary>
        [Description("Created - Day")]
        CreatedDay,
        /// <summary>
        /// The created hour
        /// </summary>
        [Description("Created - Hour")]
        CreatedHour,
        /// <summary>
        /// The created minute
        /// </summary>
        [Description("Created - Minute")]
        CreatedMinute,
        /// <summary>
        /// The updated year
        /// </summary>
        [Description("Updated - Year")]
        UpdatedYear,
        /// <summary>
        /// The updated month
        /// </summary>
        [Description("Updated - Month")]
        UpdatedMonth,
        /// <summary>
        /// The updated day
        /// </summary>
        [Description("Updated - Day")]
        UpdatedDay,
        /// <summary>
        /// The updated hour
        /// </summary>
        [Description("Updated - Hour")]
        UpdatedHour,
        /// <summary>
        /// The updated minute
        /// </summary>
        [Description("Updated - Minute")]
        UpdatedMinute,
        /// <summary>
        /// The money
        /// </summary>
        [Description("Money")]
        Money,
        /// <summary>
        /// The steps
        /// </summary>
        [Description("Steps")]
        Steps,
        /// <summary>
        /// The tag
        /// </summary>
        [Description("Tag")]
        Tag,
    }
}

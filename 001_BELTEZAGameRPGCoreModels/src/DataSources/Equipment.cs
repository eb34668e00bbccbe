using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Represents a filter flag for the equipment data source.
    /// </summary>
    public enum EquipmentFlag
    {
        /// <summary>
        /// Whether or not the equipment cannot be removed at any cost and will forcefully stay on its owner.
        /// </summary>
        [Description("Cannot Be Removed?")]
        CannotBeRemoved,

        /// <summary>
        /// Whether or not this equipment is instanced on the party member, and isn't connected to their database state.
        /// </summary>
        [Description("Is Instanced")]
        IsInstanced,
    }

    /// <summary>
    /// Represents a property of a equipment source.
    /// </summary>
    public enum EquipmentProperty
    {
        /// <summary>
        /// The name of the equipment.
        /// </summary>
        [Description("Name")]
        Name,

        /// <summary>
        /// The description of the equipment.
        /// </summary>
        [Description("Description")]
        Description,

        /// <summary>
        /// The unique ID of the equipment slot representing this equipment.
        /// </summary>
        [Description("Equipment Link ID")]
        EquipmentSlotUniqueID,

        /// <summary>
        /// The index of the equipment slot representing this equipment.
        /// </summary>
        [Description("Equipment Slot Reference Index")]
        EquipmentSlot,

        /// <summary>
        /// The rank of the equipment.
        /// </summary>
        [Description("Rank")]
        Rank,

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
        /// The amount of statistics in this equipment.
        /// </summary>
        [Description("Statistic Count")]
        StatisticsCount,

        /// <summary>
        /// The amount of traits in this equipment.
        /// </summary>
        [Description("Traits Count")]
        TraitsCount,

        /// <summary>
        /// The database reference index of this equipment.
        /// </summary>
        [Description("Database Reference Index")]
        DatabaseReferenceIndex,

        /// <summary>
        /// The tag of the equipment with a given tag.
        /// </summary>
        [Description("Tag")]
        Tag,
    }
}

using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Represents a filter flag for the equipment link data source.
    /// </summary>
    public enum EquipmentLinkFlag
    {
        /// <summary>
        /// Whether or not the equipment link has equipment occupying it.
        /// </summary>
        [Description("Is Occupied")]
        IsOccupied,

        /// <summary>
        /// Whether or not the equipment link is empty.
        /// </summary>
        [Description("Is Empty")]
        IsEmpty,
    }

    /// <summary>
    /// Represents a property of a equipment link source.
    /// </summary>
    public enum EquipmentLinkProperty
    {
        /// <summary>
        /// The name of the equipment link.
        /// </summary>
        [Description("Name")]
        Name,

        /// <summary>
        /// The index of the equipment slot representing this link.
        /// </summary>
        [Description("Equipment Slot Reference Index")]
        EquipmentSlot,

        /// <summary>
        /// The unique ID of the equipment occupying this link.
        /// </summary>
        [Description("Equipment Unique ID")]
        EquipmentUniqueID,

        /// <summary>
        /// The index of the equipment occupying this link.
        /// </summary>
        [Description("Equipment Reference Index")]
        EquipmentReferenceIndex,

        /// <summary>
        /// The count of equipment that could go in this link.
        /// </summary>
        [Description("Available Equipment - Count")]
        AvailableEquipmentCount,
    }
}

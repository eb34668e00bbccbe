using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Inventory Slot
    /// </summary>
    public enum InventorySlotProperty
    {
        /// <summary>
        /// The name
        /// </summary>
        [Description("Name")]
        Name,
        /// <summary>
        /// The description
        /// </summary>
        [Description("Description")]
        Description,
        /// <summary>
        /// The Item Unique ID by index [0.. COUNT]
        /// </summary>
        [Description("Unique ID at Index")]
        UniqueIDAtIndex,
        /// <summary>
        /// The count
        /// </summary>
        [Description("Count")]
        Count,
        /// <summary>
        /// The equipped count
        /// </summary>
        [Description("Equipped Count")]
        EquippedCount,
        /// <summary>
        /// The icon
        /// </summary>
        [Description("Icon")]
        Icon,
        /// <summary>
        /// The index
        /// </summary>
        [Description("Index")]
        Index,
        /// <summary>
        /// The item type
        /// </summary>
        [Description("Item Type")]
        ItemType,
        /// <summary>
        /// The item weight
        /// </summary>
        [Description("Item Weight")]
        ItemWeight,
        /// <summary>
        /// The maximum stacked
        /// </summary>
        [Description("Maximum Stacked Items")]
        MaximumStacked,
        /// <summary>
        /// The reference index
        /// </summary>
        [Description("Reference Index")]
        ReferenceIndex,
        /// <summary>
        /// The reference equipment index
        /// </summary>
        [Description("Reference Equipment Index")]
        ReferenceEquipmentIndex,
        /// <summary>
        /// The reference item index
        /// </summary>
        [Description("Reference Item Index")]
        ReferenceItemIndex,
        /// <summary>
        /// The unequipped count
        /// </summary>
        [Description("Unequipped Count")]
        UnequippedCount,
        /// <summary>
        /// The stacked weight
        /// </summary>
        [Description("Weight of Items in Slot")]
        StackedWeight,
        /// <summary>
        /// The maximum slots
        /// </summary>
        [Description("Inventory - Maximum Slots")]
        MaximumSlots,
        /// <summary>
        /// The total weight
        /// </summary>
        [Description("Inventory - Total Weight")]
        TotalWeight,
    }
}

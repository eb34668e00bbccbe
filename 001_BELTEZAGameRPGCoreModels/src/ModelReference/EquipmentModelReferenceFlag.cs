using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.ModelReference
{
    /// <summary>
    /// Map Model
    /// </summary>
    public enum EquipmentModelReferenceFlag
    {
        /// <summary>
        /// Include the provided InventorySlot?
        /// </summary>
        [Description("Include Inventory Slot")]
        IncludeInventorySlot,
        /// <summary>
        /// Include the first unequipped piece of EQUIPMENT from the party's total inventory?
        /// </summary>
        [Description("First Unquipped")]
        FirstUnequipped,
        /// <summary>
        /// Include the first equipped piece of EQUIPMENT from the party's total inventory?
        /// </summary>
        [Description("First Equipped")]
        FirstEquipped,
        /// <summary>
        /// No filter.
        /// </summary>
        [Description("None")]
        None,
    }
}

using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Inventory Slot
    /// </summary>
    public enum InventorySlotFlag
    {
        /// <summary>
        /// Can Use in Menu?
        /// </summary>
        [Description("Is Useable in Menu")]
        IsUseableInMenu,
        /// <summary>
        /// Can Use in Battle?
        /// </summary>
        [Description("Is Useable in Battle")]
        IsUseableInBattle,
        /// <summary>
        /// Is Equipment?
        /// </summary>
        [Description("Is Equipment?")]
        IsEquipment,
        /// <summary>
        /// Is Item?
        /// </summary>
        [Description("Is Item?")]
        IsItem,
    }
}

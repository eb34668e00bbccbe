using BELTEZA.Game.Shared.Models;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines an inventory slot state
    /// </summary>
    public class InventorySlotState : IUniqueID
    {
        /// <summary>
        /// Gets or sets the equipment
        /// </summary>
        public InventoryEquipmentSlotState Equipment { get; set; }

        /// <summary>
        /// Gets or sets the item
        /// </summary>
        public InventoryItemSlotState Item { get; set; }

        /// <summary>
        /// Gets or sets the unique id
        /// </summary>
        public Guid UniqueID { get; set; }
    }
}

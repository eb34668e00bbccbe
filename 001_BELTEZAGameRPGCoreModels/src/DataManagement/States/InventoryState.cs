using BELTEZA.Game.RPGCore.Agents;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines an inventory state
    /// </summary>
    public class InventoryState
    {
        /// <summary>
        /// Gets or sets the maximum weight
        /// </summary>
        public int? MaximumWeight { get; set; }

        /// <summary>
        /// Gets or sets the slots
        /// </summary>
        public List<InventorySlotState> Slots { get; set; } = new List<InventorySlotState>();

        /// <summary>
        /// Loads an inventory
        /// </summary>
        public void Load() => RPGAgent.InventoryManager.Load(this);
    }
}

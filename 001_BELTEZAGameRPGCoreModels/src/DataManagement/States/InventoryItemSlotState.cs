using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines an inventory item slot state
    /// </summary>
    public class InventoryItemSlotState
    {
        /// <summary>
        /// Gets or sets the reference index
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the unique ids
        /// </summary>
        public List<Guid> UniqueIDs { get; set; } = new List<Guid>();

        /// <summary>
        /// Gets or sets the uses
        /// </summary>
        public List<int?> Uses { get; set; } = new List<int?>();

        /// <summary>
        /// Gets or sets the tags for the statistics
        /// </summary>
        public List<Tags> Tags { get; set; } = new List<Tags>();
    }
}

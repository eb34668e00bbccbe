using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Database.System
{
    /// <summary>
    /// Defines an inventory database
    /// </summary>
    public class InventoryDatabase : Observable
    {
        /// <summary>
        /// A null slot count means no value has been set for it.
        /// </summary>
        private int? initialInventorySlots;
        private bool instanceEverything = false;
        private int? maximumInventorySlots;
        private bool maintainEmptySlots = false;
        private int? maximumStackedItems;
        private int? maximumWeight;
        /// <summary>
        /// Pointless use is blocked by default, and the skill settings share this same default.
        /// </summary>
        private bool preventPointlessUse = true;

        /// <summary>
        /// Gets or sets the initial inventory slots
        /// </summary>
        public int? InitialInventorySlots { get => initialInventorySlots; set => UpdateProperty(ref initialInventorySlots, value); }

        /// <summary>
        /// Gets or sets whether or not to instance everything when it is acquired (like equipment)
        /// </summary>
        public bool InstanceEverything { get => instanceEverything; set => UpdateProperty(ref instanceEverything, value); }

        /// <summary>
        /// Gets or sets the maximum inventory slots
        /// </summary>
        public int? MaximumInventorySlots { get => maximumInventorySlots; set => UpdateProperty(ref maximumInventorySlots, value); }

        /// <summary>
        /// Gets or sets whether to maintain an empty slot always (if one is used it will add anotherand always persist the same amount of slots)
        /// </summary>
        public bool MaintainEmptySlots { get => maintainEmptySlots; set => UpdateProperty(ref maintainEmptySlots, value); }

        /// <summary>
        /// Gets or sets the maximum stacked items
        /// </summary>
        public int? MaximumStackedItems { get => maximumStackedItems; set => UpdateProperty(ref maximumStackedItems, value); }

        /// <summary>
        /// Gets or sets the maximum weight
        /// </summary>
        public int? MaximumWeight { get => maximumWeight; set => UpdateProperty(ref maximumWeight, value); }

        /// <summary>
        /// Gets or sets whether to prevent pointless item usage
        /// </summary>
        public bool PreventPointlessUse { get => preventPointlessUse; set => UpdateProperty(ref preventPointlessUse, value); }
    }
}

using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines an inventory equipment slot state
    /// </summary>
    public class InventoryEquipmentSlotState
    {
        /// <summary>
        /// Gets or sets the reference index
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the growth
        /// </summary>
        public List<int> Growths { get; set; } = new List<int>();

        /// <summary>
        /// Gets or sets the rank
        /// </summary>
        public List<int> Ranks { get; set; } = new List<int>();

        /// <summary>
        /// Gets or sets the store values for script storage
        /// </summary>
        public Dictionary<string, int> StoreValues { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Gets or sets the tags for the statistics
        /// </summary>
        public List<Tags> Tags { get; set; } = new List<Tags>();

        /// <summary>
        /// Gets or sets the unique id
        /// </summary>
        public List<Guid> UniqueIDs { get; set; } = new List<Guid>();

        /// <summary>
        /// Gets or sets the permanent values
        /// </summary>
        public List<PermanentStatisticsProvider> Values { get; set; } = new List<PermanentStatisticsProvider>();
    }
}

using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines the skill state for a hero
    /// </summary>
    public class HeroSkillState : IUniqueID
    {
        /// <summary>
        /// Gets or sets the growth
        /// </summary>
        public int Growth { get; set; }

        /// <summary>
        /// Gets or sets the rank
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// Gets or sets the reference index
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the skill unique id
        /// </summary>
        public Guid UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the uses
        /// </summary>
        public int Uses { get; set; }

        /// <summary>
        /// Gets or sets the values for the permanent
        /// </summary>
        public PermanentStatisticsProvider Values { get; set; }

        /// <summary>
        /// Gets or sets the store values for script storage
        /// </summary>
        public Dictionary<string, int> StoreValues { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Gets or sets the tags for the statistics
        /// </summary>
        public Tags Tags { get; set; } = new Tags();
    }
}

using BELTEZA.Game.Shared.Models;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines the equipment state for a hero
    /// </summary>
    public class HeroEquipmentState : IUniqueID
    {
        /// <summary>
        /// Gets or sets the equipment unique id
        /// </summary>
        public Guid EquipmentUniqueID { get; set; }

        /// <summary>
        /// Gets or sets the slot
        /// </summary>
        public int Slot { get; set; }

        /// <summary>
        /// Gets or sets the hero unique id
        /// </summary>
        public Guid UniqueID { get; set; }
    }
}

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.UserInterfaces
{
    /// <summary>
    /// This user interface context provider provides the context for the inventory
    /// </summary>
    [JsonTypeRegistry(typeof(InventoryUserInterfaceContextProvider), typeof(UserInterfaceContextProvider))]
    public class InventoryUserInterfaceContextProvider : UserInterfaceContextProvider
    {
        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Inventory";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the unfiltered context
        /// </summary>
        /// <returns>Context</returns>
        public override IEnumerable GetUnfilteredContext()
        {
            // Both the party and its inventory may be absent. Either case gives an empty slot
            // list, so the menu stays enumerable before a game has loaded.
            return RPGAgent.Party?.Inventory?.Slots ?? new List<InventorySlot>();
        }
        #endregion
    }
}

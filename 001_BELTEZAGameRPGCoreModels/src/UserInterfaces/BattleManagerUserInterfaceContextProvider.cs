/*
 * Supplies the battlers of the current battle as the unfiltered context for user interfaces, and
 * shows the name "Battlers".
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.UserInterfaces
{
    /// <summary>
    /// Pairs this type with its UserInterfaceContextProvider base, as the other providers here do.
    /// </summary>
    [JsonTypeRegistry(typeof(BattleManagerUserInterfaceContextProvider), typeof(UserInterfaceContextProvider))]
    public class BattleManagerUserInterfaceContextProvider : UserInterfaceContextProvider
    {
        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Battlers";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the unfiltered context
        /// </summary>
        /// <returns>Context</returns>
        public override IEnumerable GetUnfilteredContext()
        {
            // With no battle manager, or no battlers, an empty list is returned so callers can
            // enumerate without a null check.
            return RPGAgent.BattleManager?.Battlers ?? new List<IBattler>();
        }
        #endregion
    }
}

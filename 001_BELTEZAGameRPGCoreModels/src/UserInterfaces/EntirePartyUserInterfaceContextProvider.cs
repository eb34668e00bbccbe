using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System.Collections;

namespace BELTEZA.Game.RPGCore.Models.UserInterfaces
{
    /// <summary>
    /// This user interface context provider provides the context for the entire party
    /// </summary>
    [JsonTypeRegistry(typeof(EntirePartyUserInterfaceContextProvider), typeof(UserInterfaceContextProvider))]
    public class EntirePartyUserInterfaceContextProvider : UserInterfaceContextProvider
    {
        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Active and Inactive Party";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the unfiltered context
        /// </summary>
        /// <returns>Context</returns>
        public override IEnumerable GetUnfilteredContext()
        {
            // Without a party this returns an empty collection, so callers always get an
            // enumerable and never null. This covers members in both active and inactive slots.
            return RPGAgent.Party?.Members ?? [];
        }
        #endregion
    }
}

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System.Collections;

namespace BELTEZA.Game.RPGCore.Models.UserInterfaces
{
    /// <summary>
    /// This user interface context provider provides the context for the inactive party
    /// </summary>
    [JsonTypeRegistry(typeof(InactivePartyUserInterfaceContextProvider), typeof(UserInterfaceContextProvider))]
    public class InactivePartyUserInterfaceContextProvider : UserInterfaceContextProvider
    {
        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Inactive Party";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the unfiltered context
        /// </summary>
        /// <returns>Context</returns>
        public override IEnumerable GetUnfilteredContext()
        {
            // Yields only the inactive members. A missing party yields an empty collection, so
            // menu code never has to check for null here.
            return RPGAgent.Party?.InactiveMembers ?? [];
        }
        #endregion
    }
}

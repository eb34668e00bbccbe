using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System.Collections;

namespace BELTEZA.Game.RPGCore.Models.UserInterfaces
{
    /// <summary>
    /// This user interface context provider provides the context for the active party
    /// </summary>
    [JsonTypeRegistry(typeof(PartyUserInterfaceContextProvider), typeof(UserInterfaceContextProvider))]
    public class PartyUserInterfaceContextProvider : UserInterfaceContextProvider
    {
        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Active Party";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the unfiltered context
        /// </summary>
        /// <returns>Context</returns>
        public override IEnumerable GetUnfilteredContext()
        {
            // Yields only the active members. A missing party gives an empty collection instead of
            // null, so menu binding does not fail.
            return RPGAgent.Party?.ActiveMembers ?? [];
        }
        #endregion
    }
}

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.DataManagement;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.UserInterfaces
{
    /// <summary>
    /// This user interface context provider provides the context for the save states
    /// </summary>
    [JsonTypeRegistry(typeof(SaveStateUserInterfaceContextProvider), typeof(UserInterfaceContextProvider))]
    public class SaveStateUserInterfaceContextProvider : UserInterfaceContextProvider
    {
        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Save States";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the unfiltered context
        /// </summary>
        /// <returns>Context</returns>
        public override IEnumerable GetUnfilteredContext()
        {
            // DataManagement itself is not null-checked, so it must exist when this runs. Only a
            // null States list is replaced, by an empty list of summaries.
            return GameAgent.DataManagement.States ?? new List<SaveStateSummary>();
        }
        #endregion
    }
}

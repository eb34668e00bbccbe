using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.TagContextProviders;
using System;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.TagContextProviders
{
    /// <summary>
    /// This tag context provider allows the management of tags for save states
    /// </summary>
    [JsonTypeRegistry(typeof(RPGSaveStateTagContextProvider), typeof(TagContextProvider))]
    public class RPGSaveStateTagContextProvider : TagContextProvider
    {
        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "RPG Save States";
        #endregion

        #region Methods

        /// <summary>
        /// Gets all available tags from the context
        /// </summary>
        /// <param name="uniqueID">UniqueID</param>
        /// <param name="parameter">Optional parameter</param>
        /// <returns>Tags</returns>
        public override (ITagsContainer tagsHolder, Tags tags) GetTags(Guid uniqueID, object parameter)
        {
            // States must already be loaded: the list is not null-checked here, unlike in the
            // save-state menu provider.
            foreach (var saveState in GameAgent.DataManagement.States)
            {
                if (saveState.UniqueID == uniqueID)
                    return (saveState, saveState.Tags);
            }

            // Not found returns null for both the container and the tags.
            return (null, null);
        }

        /// <summary>
        /// Updates the tag holder with with defined tags
        /// </summary>
        /// <param name="tagsContainer">Tags container</param>
        /// <param name="tags">Tags</param>
        public override void UpdateTagContext(ITagsContainer tagsContainer, Tags tags)
        {
            // Only RPG save summaries are written back; any other container is ignored silently.
            if (tagsContainer is RPGSaveStateSummary saveStateSummary)
            {
                // The summary only holds the index, so the full save state is loaded, updated, and
                // saved again. Changing Tags on the summary alone would not persist.
                var saveState = GameAgent.DataManagement.Load<RPGSaveState>(saveStateSummary.Index);
                // Incoming tags replace the whole tag set; they are not merged with the existing
                // tags.
                saveState.Tags = tags;
                GameAgent.DataManagement.Save(saveState);
            }
        }
        #endregion
    }
}

/*
 * Looks up the tags of one skill owned by one party member, where the member is chosen by a
 * configured ID that is evaluated again on every call. GetTags requires the parameter to be an
 * ILocalDataSource. It evaluates PartyMemberUniqueID against the local variables and then the
 * global ones, and parses the result as a GUID. It then finds that hero in the party and returns
 * the skill whose UniqueID matches. Any failed step returns the default tuple, with both parts
 * null.
 */
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.TagContextProviders;
using System;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.TagContextProviders
{
    /// <summary>
    /// This tag context provider can be used to read and update a skill slot
    /// </summary>
    [JsonTypeRegistry(typeof(SkillSlotTagContextProvider), typeof(TagContextProvider))]
    public class SkillSlotTagContextProvider : TagContextProvider
    {
        #region Properties

        /// <summary>
        /// Backing field for PartyMemberUniqueID; it is read only in GetTags, where it is evaluated
        /// fresh each time.
        /// </summary>
        private VariableOrValue partyMemberUniqueID = (VariableOrValue)string.Empty;

        /// <summary>
        /// Party member unique ID
        /// </summary>
        public VariableOrValue PartyMemberUniqueID { get => partyMemberUniqueID; set => UpdateProperty(ref partyMemberUniqueID, value); }

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Skill Slots";

        /// <summary>
        /// Gets all available tags from the context
        /// </summary>
        /// <param name="uniqueID">UniqueID</param>
        /// <param name="parameter">Optional parameter</param>
        /// <returns>Tags</returns>
        public override (ITagsContainer tagsHolder, Tags tags) GetTags(Guid uniqueID, object parameter)
        {
            // Without a local data source there are no local variables to evaluate the member ID
            // against, so the lookup stops here.
            if (parameter is not ILocalDataSource localDataSource)
                return default;

            // Local variables are passed before global ones. A null PartyMemberUniqueID yields
            // null here instead of throwing, and the next check rejects it.
            var uidString = PartyMemberUniqueID?.EvaluateString(localDataSource.Variables, GameAgent.GlobalData.Variables);

            // A result that is empty or not a GUID, such as "abc", skips the search and falls
            // through to the default return.
            if (!string.IsNullOrEmpty(uidString) && Guid.TryParse(uidString, out var uid))
            {
                foreach (var hero in RPGAgent.Party.Members)
                {
                    // Only the hero with the evaluated ID is searched, so a matching skill ID on
                    // another hero is ignored.
                    if (hero.UniqueID != uid) continue;

                    foreach (var skill in hero.Skills)
                    {
                        // The first matching skill wins.
                        if (skill.UniqueID == uniqueID)
                            return (skill, skill.Tags);
                    }
                }
            }

            return default;
        }
        #endregion
    }
}

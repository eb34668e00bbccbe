using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.TagContextProviders;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.TagContextProviders
{
    /// <summary>
    /// This tag context provider provides all members of the party
    /// </summary>
    [JsonTypeRegistry(typeof(PartyTagContextProvider), typeof(TagContextProvider))]
    public class PartyTagContextProvider : TagContextProvider<IHero>
    {
        #region Properties

        /// <summary>
        /// Items
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override IEnumerable<IHero> Items => RPGAgent.Party?.Members;

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Heroes (Non-Battle)";
        #endregion
    }
}

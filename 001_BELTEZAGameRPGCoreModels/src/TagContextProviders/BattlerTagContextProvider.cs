using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.TagContextProviders;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.TagContextProviders
{
    /// <summary>
    /// This tag context provider provides all battlers in the active battle
    /// </summary>
    [JsonTypeRegistry(typeof(BattlerTagContextProvider), typeof(TagContextProvider))]
    public class BattlerTagContextProvider : TagContextProvider<IBattler>
    {
        #region Properties

        /// <summary>
        /// Items
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override IEnumerable<IBattler> Items => RPGAgent.BattleManager?.Battlers;

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Battlers";
        #endregion
    }
}

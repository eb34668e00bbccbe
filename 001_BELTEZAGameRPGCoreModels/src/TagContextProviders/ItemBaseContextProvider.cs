using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.TagContextProviders;
using System;

namespace BELTEZA.Game.RPGCore.Models.TagContextProviders
{
    /// <summary>
    /// This tag context provider can provide the tags for items in the inventory
    /// </summary>
    [JsonTypeRegistry(typeof(ItemBaseContextProvider), typeof(TagContextProvider))]
    public class ItemBaseContextProvider : TagContextProvider<Item>
    {
        #region Properties        

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Items and Equipment";

        /// <summary>
        /// Gets all available tags from the context
        /// </summary>
        /// <param name="uniqueID">UniqueID</param>
        /// <param name="parameter">Optional parameter</param>
        /// <returns>Tags</returns>
        public override (ITagsContainer tagsHolder, Tags tags) GetTags(Guid uniqueID, object parameter)
        {
            // Party and Inventory are dereferenced without a null check, so this lookup must only
            // run while a party with an inventory exists.
            foreach (var inventorySlot in RPGAgent.Party.Inventory.Slots)
            {
                // Slots can hold several items, so each item is searched individually by its
                // unique ID.
                foreach (var item in inventorySlot.Items)
                {
                    // The first match wins. If two items share an ID, only the earlier slot's item
                    // is reachable.
                    if (item.UniqueID == uniqueID)
                        return (item, item.Tags);
                }
            }
            
            // When nothing matches, both tuple parts are null and callers must treat that as not
            // found.
            return default;
        }
        #endregion
    }
}

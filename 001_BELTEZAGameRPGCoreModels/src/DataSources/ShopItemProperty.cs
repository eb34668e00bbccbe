using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop Item
    /// </summary>
    public enum ShopItemProperty
    {
        /// <summary>
        /// The name
        /// </summary>
        [Description("Name")]
        Name,
        /// <summary>
        /// The quantity
        /// </summary>
        [Description("Quantity")]
        Quantity,
        /// <summary>
        /// The currency cost
        /// </summary>
        [Description("Currency Cost")]
        CurrencyCost,
        /// <summary>
        /// The unit currency cost
        /// </summary>
        [Description("Unit Currency Cost")]
        UnitCurrencyCost,
        /// <summary>
        /// The item cost count
        /// </summary>
        [Description("Item Cost Count")]
        ItemCostCount,
        /// <summary>
        /// The item cost unique identifier
        /// </summary>
        [Description("Item Cost Unique ID")]
        ItemCostUniqueID,
        /// <summary>
        /// The rank
        /// </summary>
        [Description("Equipment Rank")]
        Rank,
        /// <summary>
        /// The equipment or item reference index
        /// </summary>
        [Description("Equipment or Item Reference Index")]
        ItemIndex,
        /// <summary>
        /// The equipment or item unique identifier
        /// </summary>
        [Description("Equipment or Item Unique ID")]
        ItemUniqueID,
        /// <summary>
        /// The maximum
        /// </summary>
        [Description("Maximum Purchase")]
        Maximum,
        /// <summary>
        /// The item type
        /// </summary>
        [Description("Item Type")]
        ItemType,
    }
}

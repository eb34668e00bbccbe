using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop Sell Item
    /// </summary>
    public enum ShopSellItemProperty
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
        /// The base sell price
        /// </summary>
        [Description("Base Sell Price")]
        BaseSellPrice,
        /// <summary>
        /// The sell price
        /// </summary>
        [Description("Sell Price")]
        SellPrice,
        /// <summary>
        /// The unit sell price
        /// </summary>
        [Description("Unit Sell Price")]
        UnitSellPrice,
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
        /// The owned
        /// </summary>
        [Description("Owned")]
        Owned,
    }
}

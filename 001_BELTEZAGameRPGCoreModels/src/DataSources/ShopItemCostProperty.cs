using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop Item
    /// </summary>
    public enum ShopItemCostProperty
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
    }
}

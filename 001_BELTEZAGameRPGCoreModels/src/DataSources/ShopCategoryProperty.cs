using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Item Category
    /// </summary>
    public enum ShopCategoryProperty
    {
        /// <summary>
        /// The name
        /// </summary>
        [Description("Name")]
        Name,
        /// <summary>
        /// The item count
        /// </summary>
        [Description("Item Count")]
        ItemCount,
        /// <summary>
        /// The equipment or item unique identifier
        /// </summary>
        [Description("Equipment or Item Unique ID")]
        ItemUniqueID,
    }
}

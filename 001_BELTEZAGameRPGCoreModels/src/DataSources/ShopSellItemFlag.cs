using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop Sell Item
    /// </summary>
    public enum ShopSellItemFlag
    {
        /// <summary>
        /// The is item
        /// </summary>
        [Description("Is Item")]
        IsItem,
        /// <summary>
        /// The is equipment
        /// </summary>
        [Description("Is Equipment")]
        IsEquipment,
        /// <summary>
        /// The is required
        /// </summary>
        [Description("Is Required")]
        IsRequired,
        /// <summary>
        /// Can quantity go to zero?
        /// </summary>
        [Description("Is Empty")]
        IsEmpty,
    }
}

using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop Item
    /// </summary>
    public enum ShopItemFlag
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
        /// The is script
        /// </summary>
        [Description("Is Script")]
        IsScript,
        /// <summary>
        /// The is cost overridden
        /// </summary>
        [Description("Is Cost Overridden")]
        IsCostOverridden,
        /// <summary>
        /// The is cost met
        /// </summary>
        [Description("Is Cost Met")]
        IsCostMet,
        /// <summary>
        /// The is currency cost met
        /// </summary>
        [Description("Is Currency Cost Met")]
        IsCurrencyCostMet,
        /// <summary>
        /// The is item cost met
        /// </summary>
        [Description("Is Item Cost Met")]
        IsItemCostMet,
    }
}

using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop Item Cost
    /// </summary>
    public enum ShopItemCostFlag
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
        /// The is equipment ranked
        /// </summary>
        [Description("Is Equipment Ranked")]
        IsEquipmentRank,
    }
}

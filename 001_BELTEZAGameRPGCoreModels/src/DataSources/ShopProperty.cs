using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop 
    /// </summary>
    public enum ShopProperty
    {
        /// <summary>
        /// The name
        /// </summary>
        [Description("Name")]
        Name,
        /// <summary>
        /// The item count
        /// </summary>
        [Description("Buy Item Count")]
        ItemCount,
        /// <summary>
        /// The item unique identifier
        /// </summary>
        [Description("Buy Item Unique ID")]
        ItemUniqueID,
        /// <summary>
        /// The sell item count
        /// </summary>
        [Description("Sell Item Count")]
        SellItemCount,
        /// <summary>
        /// The sell item unique identifier
        /// </summary>
        [Description("Sell Item Unique ID")]
        SellItemUniqueID,
        /// <summary>
        /// The buy modifier
        /// </summary>
        [Description("Buy Modifier")]
        BuyModifier,
        /// <summary>
        /// The sell modifier
        /// </summary>
        [Description("Sell Modifier")]
        SellModifier,
        /// <summary>
        /// The currency
        /// </summary>
        [Description("Currency")]
        Currency,
        /// <summary>
        /// The currency variable index
        /// </summary>
        [Description("Currency Variable Index")]
        CurrencyVariableIndex,
        /// <summary>
        /// The category count
        /// </summary>
        [Description("Category Count")]
        CategoryCount,
        /// <summary>
        /// The category unique identifier
        /// </summary>
        [Description("Category Unique ID")]
        CategoryUniqueID,
    }
}

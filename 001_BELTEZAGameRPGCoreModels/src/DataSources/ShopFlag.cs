using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Shop
    /// </summary>
    public enum ShopFlag
    {
        /// <summary>
        /// Is buying allowed?
        /// </summary>
        [Description("Is Buying Allowed")]
        IsBuyAllowed,
        /// <summary>
        /// Is selling allowed
        /// </summary>
        [Description("Is Selling Allowed")]
        IsSellAllowed,
        /// <summary>
        /// The is using money for currency
        /// </summary>
        [Description("Is Using Money For Currency")]
        IsCurrencyMoney,
        /// <summary>
        /// The is using variable for currency
        /// </summary>
        [Description("Is Using Variable For Currency")]
        IsCurrencyVariable,
        /// <summary>
        /// The is using local variable for currency
        /// </summary>
        [Description("Is Using Local Variable For Currency")]
        IsCurrencyVariableLocal,
        /// <summary>
        /// The is using global variable for currency
        /// </summary>
        [Description("Is Using Global Variable For Currency")]
        IsCurrencyVariableGlobal,
    }
}

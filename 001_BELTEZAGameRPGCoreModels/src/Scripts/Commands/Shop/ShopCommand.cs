/*
 * Base for shop script commands that places them in the shop category and group and gives them one
 * shared editor color.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Shop
{
    using BELTEZA.Game.Shared.Models.Natives;

    using Newtonsoft.Json;

    public abstract class ShopCommand : RPGCommand
    {
        #region Fields

        /// <summary>
        /// SortOrder values for the shop commands, 0 through 3; each subclass returns one of them
        /// to fix its position.
        /// </summary>
        protected const int AccessShopCommandOrder = 0;
        protected const int AlterShopItemQuantityCommandOrder = 1;
        protected const int BuyShopItemCommandOrder = 2;
        protected const int SellToShopCommandOrder = 3;

        #endregion Fields

        #region Properties

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Category => ShopGroup;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => ShopGroupOrder;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new Color(255, 202, 40);

        #endregion Properties
    }
}

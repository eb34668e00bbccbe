using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.RPGCore.Models.UserInterfaces.Types;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Agents.Shops
{
    /// <summary>
    /// Represents a shop manager agent.
    /// </summary>
    public interface IShopManager : ICoreInterface
    {
        /// <summary>
        /// The commands used to manage a shop.
        /// </summary>
        IList<Command> ScriptCommands { get; }

        /// <summary>
        /// The active shop of the manager.
        /// </summary>
        Shop Shop { get; }

        /// <summary>
        /// The menu instance of the active shop.
        /// </summary>
        IMenuInstance ShopInstance { get; }

        /// <summary>
        /// The type of shop of the manager.
        /// </summary>
        ShopType ShopType { get; }

        /// <summary>
        /// Purchases an item from the manager's shop.
        /// </summary>
        /// <param name="item">The item to buy.</param>
        /// <returns><c>true</c> if the transaction could be executed, <c>false</c> otherwise.</returns>
        bool Buy(ShopItem item);

        /// <summary>
        /// Cleans up this shop manager.
        /// </summary>
        void CleanUp();

        /// <summary>
        /// Closes the shop UI.
        /// </summary>
        /// <returns><c>true</c> if the UI could be closed, <c>false</c> otherwise.</returns>
        bool CloseShop();

        /// <summary>
        /// Opens a changeable shop.
        /// </summary>
        /// <param name="shopReference">The changeable shop fragment.</param>
        /// <param name="shop">The shop to setup.</param>
        /// <returns>The resulting shop UI ID.</returns>
        string OpenShop(UserInterface shopReference, Shop shop);

        /// <summary>
        /// Sells an item to the active shop.
        /// </summary>
        /// <param name="slot">The items slot to sell.</param>
        /// <param name="quantity">The amount to sell.</param>
        /// <returns><c>true</c> if the transaction could be executed, <c>false</c> otherwise.</returns>
        bool Sell(InventorySlot slot, int quantity);
    }
}

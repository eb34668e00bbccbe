using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.RPGCore.Models.UserInterfaces.Types;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Agents.Shops
{
    /// <summary>
    /// Keeps the open shop and its menu: buys goods for the shop's currency and item costs, and
    /// sells inventory units back to the shop.
    /// </summary>
    public class ShopManager : IShopManager
    {
        #region Fields

        private readonly List<Command> scriptCommands = new List<Command>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the manager is sealed.
        /// </summary>
        public bool IsSealed => false;

        /// <summary>
        /// Gets the commands of the script goods bought while the shop was open; they run once the
        /// shop's menu is gone.
        /// </summary>
        public IList<Command> ScriptCommands => scriptCommands;

        /// <summary>
        /// Gets the open shop, or null when no shop is open.
        /// </summary>
        public Shop Shop { get; private set; }

        /// <summary>
        /// Gets the menu of the open shop.
        /// </summary>
        public IMenuInstance ShopInstance { get; private set; }

        /// <summary>
        /// Gets the shop type of the open shop's menu definition.
        /// </summary>
        public ShopType ShopType { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Buys the item's quantity: the goods must all fit in the inventory, then the currency
        /// cost and the item costs are taken. Script goods queue their commands once per unit.
        /// </summary>
        public bool Buy(ShopItem item)
        {
            if (Shop is null || item is null || item.Quantity <= 0 ||
                !Shop.IsBuyAllowed.Evaluate(Shop.LocalData?.Switches, GameAgent.GlobalData.Switches))
            {
                return false;
            }

            item.Invalidate();
            if (!item.IsCostMet)
            {
                return false;
            }

            var allocations = item.ItemCosts?.Count > 0 ? item.GetShopItemCostAllocations() : null;
            var cost = item.CurrencyCost;
            var quantity = item.Quantity;

            if (item.IsScript)
            {
                for (var i = 0; i < quantity; i++)
                {
                    scriptCommands.AddRange(item.Commands ?? Enumerable.Empty<Command>());
                }
            }
            else if (item.IsEquipment || item.IsItem)
            {
                var obtained = item.IsEquipment
                    ? RPGAgent.InventoryManager.ChangeEquipmentQuantity(item.Index, quantity, item.Rank, false, false)
                    : RPGAgent.InventoryManager.ChangeItemQuantity(item.Index, quantity, false, false);

                // Goods that do not all fit are given back and nothing is paid.
                if (obtained < quantity)
                {
                    if (obtained > 0)
                    {
                        _ = item.IsEquipment
                            ? RPGAgent.InventoryManager.ChangeEquipmentQuantity(item.Index, -obtained, null, false, false)
                            : RPGAgent.InventoryManager.ChangeItemQuantity(item.Index, -obtained, false, false);
                    }

                    return false;
                }
            }
            else
            {
                return false;
            }

            ChangeCurrency(-cost);

            if (allocations is not null)
            {
                foreach (var allocation in allocations)
                {
                    RPGAgent.InventoryManager.RemoveAtIndex(allocation.Key.Index, allocation.Value);
                }
            }

            Invalidate();
            return true;
        }

        /// <summary>
        /// Forgets the shop, its menu and the queued commands.
        /// </summary>
        public void CleanUp()
        {
            Shop?.SellItems?.Clear();
            Shop = null;
            ShopInstance = null;
            ShopType = null;
            scriptCommands.Clear();
        }

        /// <summary>
        /// Unregisters the shop's menu from the current scene.
        /// </summary>
        public bool CloseShop()
        {
            if (ShopInstance is null)
            {
                return false;
            }

            GameAgent.SceneEngine.Current.UserInterfaceController.Unregister(ShopInstance);
            return true;
        }

        /// <summary>
        /// Opens the shop: its prices and sell list are brought up to date, then its menu is
        /// generated from the definition, with the shop as the menu's context, and registered with
        /// the current scene.
        /// </summary>
        public string OpenShop(UserInterface shopReference, Shop shop)
        {
            Shop = shop;
            ShopType = shopReference?.UserInterfaceType as ShopType;
            scriptCommands.Clear();
            Invalidate();

            if (ShopType is not null)
            {
                ShopInstance = GameAgent.Composer.CreateNew<IMenuInstance>();
                ShopInstance.Load(shopReference, shop);
            }
            else
            {
                ShopInstance = shopReference.GenerateInstance() as IMenuInstance;
            }

            if (ShopInstance is null)
            {
                return null;
            }

            GameAgent.SceneEngine.Current.UserInterfaceController.Register(ShopInstance);
            return ShopInstance.UniqueID.ToString();
        }

        /// <summary>
        /// Sells units of the slot: the slot's price, scaled by the shop's sell modifier and
        /// rounded up as the sell list shows it, is paid for each unit removed.
        /// </summary>
        public bool Sell(InventorySlot slot, int quantity)
        {
            if (Shop is null || slot?.ItemBase is null || quantity <= 0 || quantity > slot.Items.Count ||
                !Shop.IsSellAllowed.Evaluate(Shop.LocalData?.Switches, GameAgent.GlobalData.Switches))
            {
                return false;
            }

            var index = slot.Index;
            if (index < 0)
            {
                return false;
            }

            var scalar = Shop.SellModifier.EvaluateFloatingPoint(Shop.LocalData?.Variables, GameAgent.GlobalData.Variables);
            var unitPrice = (int)Math.Ceiling(slot.ItemBase.Cost * scalar);
            var sold = RPGAgent.InventoryManager.RemoveAtIndex(index, quantity);
            if (sold <= 0)
            {
                return false;
            }

            ChangeCurrency(unitPrice * sold);
            Invalidate();
            return true;
        }

        /// <summary>
        /// Adds to the shop's currency: the party's money, or else the currency variable.
        /// </summary>
        private void ChangeCurrency(int amount)
        {
            if (Shop.UseMoney)
            {
                RPGAgent.Party.Money += amount;
            }
            else if (Shop.CurrencyAsVariable is Variable variable)
            {
                variable.Set(variable.AsInteger + amount);
            }
        }

        /// <summary>
        /// Refreshes the shop items' prices and held counts, and matches the sell list to the
        /// inventory: one entry per slot, an entry's quantity at most the slot's count.
        /// </summary>
        private void Invalidate()
        {
            if (Shop is null)
            {
                return;
            }

            foreach (var shopItem in Shop.Items)
            {
                shopItem.Invalidate();
            }

            Shop.SellItems ??= new BulkObservableCollection<ShopSellItem>();
            var sellItems = new Dictionary<InventorySlot, ShopSellItem>();
            foreach (var sellItem in Shop.SellItems)
            {
                if (sellItem?.InventorySlot is not null)
                {
                    sellItems.TryAdd(sellItem.InventorySlot, sellItem);
                }
            }

            Shop.SellItems.Clear();
            foreach (var slot in RPGAgent.Party.Inventory.Slots)
            {
                if (!sellItems.TryGetValue(slot, out var sellItem))
                {
                    sellItem = new ShopSellItem { InventorySlot = slot };
                }

                sellItem.Quantity = Math.Min(sellItem.Quantity, slot.Items.Count);
                sellItem.Invalidate();
                Shop.SellItems.Add(sellItem);
            }
        }

        #endregion
    }
}

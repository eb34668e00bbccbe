/*
 * Sells a shop sell entry whose GUID is stored in a variable and can save the outcome in a switch.
 * Execute reads the variable from local or global variables, scans ShopManager.Shop.SellItems for
 * the first entry with that UniqueID, and calls ShopManager.Sell with that entry's inventory slot
 * and quantity, keeping the returned bool for the switch.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Shop
{
    using BELTEZA.Game.Shared.Models.Scripts;

    using Newtonsoft.Json;

    using System;

    using static BELTEZA.Game.RPGCore.Agents.RPGAgent;
    using static BELTEZA.Game.Shared.Agents.GameAgent;

    [BELTEZA.Game.Shared.Attributes.JsonTypeRegistry(typeof(SellToShopCommand), typeof(BELTEZA.Game.Shared.Models.Scripts.Command))]
    public class SellToShopCommand : ShopCommand, BELTEZA.Game.Shared.Models.Scripts.Commands.IUserInterfaceCommand
    {
        #region Fields

        /// <summary>
        /// Index of the switch that receives Sell's result when StoreResults is set.
        /// </summary>
        private int resultIndex;
        /// <summary>
        /// Selects switches from the parameter's local data when true, global switches otherwise;
        /// ResultIsGlobal is its inverse.
        /// </summary>
        private bool resultIsLocal;

        /// <summary>
        /// Index of the variable whose Value holds the GUID text of the sell entry.
        /// </summary>
        private int shopItemIndex;
        private bool shopItemIsLocal;

        private bool storeResults;

        #endregion Fields

        #region Properties

        public int ResultIndex
        {
            get => this.resultIndex;
            set => _ = this.UpdateProperty(ref this.resultIndex, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool ResultIsGlobal
        {
            get => !this.ResultIsLocal;
            set => this.ResultIsLocal = !value;
        }

        public bool ResultIsLocal
        {
            get => this.resultIsLocal;
            set => _ = this.UpdateProperty(ref this.resultIsLocal, value, nameof(this.ResultIsGlobal));
        }

        public int ShopItemIndex
        {
            get => this.shopItemIndex;
            set => _ = this.UpdateProperty(ref this.shopItemIndex, value);
        }

        /// <summary>
        /// Not serialized; reads and writes the inverse of ShopItemIsLocal.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool ShopItemIsGlobal
        {
            get => !this.ShopItemIsLocal;
            set => this.ShopItemIsLocal = !value;
        }

        public bool ShopItemIsLocal
        {
            get => this.shopItemIsLocal;
            set => _ = this.UpdateProperty(ref this.shopItemIsLocal, value, nameof(this.ShopItemIsGlobal));
        }

        public bool StoreResults
        {
            get => this.storeResults;
            set => _ = this.UpdateProperty(ref this.storeResults, value);
        }

        #endregion Properties

        #region Command Interface

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Sell To Shop";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Sell To Shop";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SellToShopCommandOrder;

        #endregion Command Interface

        #region Methods

        public override void Execute(object parameter)
        {
            var broke = false;

            var shopItem = this.GetVariable(this.ShopItemIsLocal ? (parameter as ILocalDataSource)?.Variables : GlobalData.Variables, this.ShopItemIndex)?.Value;
            // Unparseable text skips the search, so nothing is sold and broke stays false.
            if (Guid.TryParse(shopItem, out var shopItemIndex))
            {
                // Only sell entries are searched, so a GUID belonging to Items matches nothing
                // here.
                for (int i = 0; i < ShopManager.Shop.SellItems.Count; i++)
                {
                    var item = ShopManager.Shop.SellItems[i];

                    if (item.UniqueID == shopItemIndex)
                    {
                        // Passes the entry's current Quantity, which AlterShopItemQuantityCommand
                        // keeps between 0 and the slot's item count.
                        broke = ShopManager.Sell(item.InventorySlot, item.Quantity);

                        // Stops at the first match, so Sell is called at most once per execution.
                        break;
                    }
                }
            }

            if (this.StoreResults)
            {
                // broke holds Sell's return value, or false when no entry matched.
                this.SetSwitch(this.ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GlobalData.Switches, this.ResultIndex, broke);
            }
        }

        #endregion Methods
    }
}

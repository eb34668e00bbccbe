/*
 * Changes the stock count of a shop entry named by a GUID stored in a variable, and can record in
 * a switch whether the count actually changed. Execute reads that variable (local when
 * ShopItemIsLocal, else global), looks the GUID up first among ShopManager.Shop.Items and then
 * among SellItems, and adds the evaluated Quantity. Sell entries are clamped to the items in their
 * inventory slot; buy entries are not.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Shop
{
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Scripts;

    using Newtonsoft.Json;

    using System;
    using System.Linq;

    using static BELTEZA.Game.RPGCore.Agents.RPGAgent;
    using static BELTEZA.Game.Shared.Agents.GameAgent;

    [BELTEZA.Game.Shared.Attributes.JsonTypeRegistry(typeof(AlterShopItemQuantityCommand), typeof(BELTEZA.Game.Shared.Models.Scripts.Command))]
    public class AlterShopItemQuantityCommand : ShopCommand, BELTEZA.Game.Shared.Models.Scripts.Commands.IUserInterfaceCommand
    {
        #region Fields

        /// <summary>
        /// Signed amount added to the entry's quantity; defaults to 1 and is evaluated against
        /// local then global variables.
        /// </summary>
        private VariableOrValue quantity = 1;

        private int resultIndex;
        private bool resultIsLocal;

        /// <summary>
        /// Index of the variable whose Value holds the GUID text of the target entry.
        /// </summary>
        private int shopItemIndex;
        private bool shopItemIsLocal;

        /// <summary>
        /// When false, Execute still changes the quantity but writes no switch.
        /// </summary>
        private bool storeResults;

        #endregion Fields

        #region Properties

        public VariableOrValue Quantity
        {
            get => this.quantity;
            set => _ = this.UpdateProperty(ref this.quantity, value);
        }

        public int ResultIndex
        {
            get => this.resultIndex;
            set => _ = this.UpdateProperty(ref this.resultIndex, value);
        }

        /// <summary>
        /// Mirror of ResultIsLocal kept out of JSON; setting it writes the inverse into
        /// ResultIsLocal.
        /// </summary>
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
            // The extra name passed to UpdateProperty is ResultIsGlobal, the computed mirror of
            // this flag.
            set => _ = this.UpdateProperty(ref this.resultIsLocal, value, nameof(this.ResultIsGlobal));
        }

        public int ShopItemIndex
        {
            get => this.shopItemIndex;
            set => _ = this.UpdateProperty(ref this.shopItemIndex, value);
        }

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
        public override string HelpTopic => "Commands/Adjust Shop Item Quantity";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Adjust Shop Item Quantity";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => AlterShopItemQuantityCommandOrder;

        #endregion Command Interface

        #region Methods

        public override void Execute(object parameter)
        {
            var changed = false;

            var shopItemIDText = this.GetVariable(this.ShopItemIsLocal ? (parameter as ILocalDataSource)?.Variables : GlobalData.Variables, this.ShopItemIndex)?.Value;
            // Text that does not parse as a GUID skips the lookup, leaving changed false.
            if (Guid.TryParse(shopItemIDText, out var shopItemID))
            {
                var shopItemMatch = ShopManager.Shop.Items.FirstOrDefault(x => x.UniqueID == shopItemID);
                if (shopItemMatch != null)
                {
                    var lastValue = shopItemMatch.Quantity;
                    // No clamp here: 5 plus a Quantity of -7 leaves a buy entry at -2.
                    shopItemMatch.Quantity = shopItemMatch.Quantity + this.Quantity.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GlobalData.Variables);
                    changed = !(lastValue == shopItemMatch.Quantity);
                }
                else
                {
                    // Sell entries are searched only when no buy entry has the GUID.
                    var sellItemMatch = ShopManager.Shop.SellItems.FirstOrDefault(x => x.UniqueID == shopItemID);
                    if (sellItemMatch != null)
                    {
                        var lastValue = sellItemMatch.Quantity;
                        sellItemMatch.Quantity += this.Quantity.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GlobalData.Variables);

                        if (sellItemMatch.InventorySlot.Items.Count > 0)
                        {
                            // Keeps the count between 0 and the slot's item count: with 3 items, 2
                            // plus 4 gives 3 and 2 minus 5 gives 0.
                            sellItemMatch.Quantity = Math.Max(0, Math.Min(sellItemMatch.InventorySlot.Items.Count, sellItemMatch.Quantity));
                        }
                        else
                        {
                            // An empty slot forces the count to 0 whatever was added.
                            sellItemMatch.Quantity = 0;
                        }

                        // Compared after clamping, so an entry already at 3 of 3 raised by 2
                        // reports no change.
                        changed = !(lastValue == sellItemMatch.Quantity);
                    }
                }
            }

            if (this.StoreResults)
            {
                // The switch receives changed, which is false when the GUID is unreadable or
                // matches no entry.
                this.SetSwitch(this.ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GlobalData.Switches, this.ResultIndex, changed);
            }
        }

        #endregion Methods
    }
}

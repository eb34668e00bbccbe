/*
 * Holds one shop's setup: the buy and sell price modifiers, switches that allow buying and
 * selling, categories of items for sale, a list of sell items, and where the shop's currency comes
 * from. Every setter goes through UpdateProperty so that observers are notified. Items flattens
 * all categories into one list without duplicates and caches it until Categories is replaced or
 * its collection changes. Currency reads the party's money or a variable, and CurrencyAsVariable
 * finds that variable in LocalData or in global data depending on IsLocal.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using JsonIgnore = System.Text.Json.Serialization.JsonIgnoreAttribute;
using NewtonsoftJsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;

namespace BELTEZA.Game.RPGCore.Models.Shops
{
    public class Shop : Observable
    {
        /// <summary>
        /// Defaults to a factor of 1, which leaves prices unchanged, since the BuyModifier summary
        /// treats the value as a multiplier.
        /// </summary>
        private VariableOrValue buyModifier = 1;
        private BulkObservableCollection<ShopCategory> categories;
        private SwitchOrValue isBuyAllowed = true;
        private bool isLocal = false;
        private SwitchOrValue isSellAllowed = true;
        /// <summary>
        /// Cached result of Items, where null means the cache is stale and is rebuilt on the next
        /// read.
        /// </summary>
        private List<ShopItem> items;
        private string name;
        private BulkObservableCollection<ShopSellItem> sellItems;
        /// <summary>
        /// Defaults to 0.5, so an item with an original price of 100 sells for 100 * 0.5 = 50.
        /// </summary>
        private VariableOrValue sellModifier = 0.5f;
        /// <summary>
        /// Starts as true, so Currency ignores UseVariable and VariableIndex until this is turned
        /// off.
        /// </summary>
        private bool useMoney = true;
        private bool useVariable;
        private int variableIndex;

        public Shop()
        {
            // Assigned through the property setters, not the fields, so that the Categories setter
            // attaches the collection-changed handler.
            Categories = new BulkObservableCollection<ShopCategory>();
            SellItems = new BulkObservableCollection<ShopSellItem>();
        }
        /// <summary>
        /// Discounts are just *
        /// </summary>
        public VariableOrValue BuyModifier { get => buyModifier; set => UpdateProperty(ref buyModifier, value); }
        public BulkObservableCollection<ShopCategory> Categories
        {
            get => categories;
            set
            {
                // The old reference is kept before UpdateProperty overwrites the field, so the
                // handler can still be detached from it.
                BulkObservableCollection<ShopCategory> oldCollection = categories;
                if (UpdateProperty(ref categories, value))
                {
                    if (oldCollection is not null)
                        oldCollection.CollectionChanged -= OnCategoriesCollectionChanged;
                    // The cached list was built from the old collection, so it is cleared and
                    // rebuilt from the new one on the next read.
                    items = null;
                    if (categories is not null)
                        categories.CollectionChanged += OnCategoriesCollectionChanged;
                }
            }
        }
        public SwitchOrValue IsBuyAllowed { get => isBuyAllowed; set => UpdateProperty(ref isBuyAllowed, value); }
        public bool IsLocal { get => isLocal; set => UpdateProperty(ref isLocal, value); }
        public SwitchOrValue IsSellAllowed { get => isSellAllowed; set => UpdateProperty(ref isSellAllowed, value); }
        [NewtonsoftJsonIgnore]
        [JsonIgnore]
        public IList<ShopItem> Items
        {
            get
            {
                if (items is not null) return items;
                items = [];
                // Categories are walked in order, and an item found in several categories stays
                // only at its first position. For example, categories [s, p] and [p, e] give [s,
                // p, e].
                for (int i = 0; i < Categories.Count; i++)
                {
                    ShopCategory category = Categories[i];
                    for (int x = 0; x < category.Items.Count; x++)
                    {
                        ShopItem item = category.Items[x];
                        if (!items.Contains(item))
                        {
                            items.Add(item);
                        }
                    }
                }
                return items;
            }
        }
        public string Name { get => name; set => UpdateProperty(ref name, value); }
        public BulkObservableCollection<ShopSellItem> SellItems { get => sellItems; set => UpdateProperty(ref sellItems, value); }
        /// <summary>
        /// How much of the original price the item sells for when the player sells it
        /// SellModifier is a *.
        /// </summary>
        public VariableOrValue SellModifier { get => sellModifier; set => UpdateProperty(ref sellModifier, value); }
        public bool UseMoney { get => useMoney; set => UpdateProperty(ref useMoney, value); }
        public bool UseVariable { get => useVariable; set => UpdateProperty(ref useVariable, value); }
        public int VariableIndex { get => variableIndex; set => UpdateProperty(ref variableIndex, value); }
        /// <summary>
        /// Gets the amount of "currency" available based on the rules of the shop
        /// If shop uses money then the party's money is the currency.
        /// 
        /// Example - Variables:
        /// If shop uses variables then it uses the specified variable. This variable holds the Currency amount for the shop
        /// This implies that you can create a "Stone" currency that the player must obtain by smashing rocks with their sword.
        /// 
        /// If neither is used the currency is 0.
        /// </summary>
        [NewtonsoftJsonIgnore]
        [JsonIgnore]
        public int Currency
        {
            get
            {
                // Money takes precedence: if both UseMoney and UseVariable are true, the variable
                // is never read.
                if (UseMoney == true)
                {
                    return RPGAgent.Party.Money;
                }
                else if (UseVariable == true)
                {
                    // If no variable is found, this falls through and returns 0.
                    Variable variable = CurrencyAsVariable;
                    if (variable is not null)
                    {
                        return variable.AsInteger;
                    }
                }
                return 0;
            }
        }
        [NewtonsoftJsonIgnore]
        [JsonIgnore]
        public Variable CurrencyAsVariable
        {
            get
            {
                // Returns null unless UseVariable is set. A local shop checks VariableIndex
                // against LocalData.Variables, and a non-local shop checks it against the global
                // variables. A local shop whose index is out of range does not fall back to the
                // global variables. For example, with IsLocal true, VariableIndex 3 and two local
                // variables, the result is null.
                return
                    UseVariable == false
                    ? null
                    : IsLocal == true && LocalData?.Variables is not null && VariableIndex >= 0 && VariableIndex < LocalData.Variables.Length
                        ? LocalData.Variables[VariableIndex]
                        : IsLocal == false && VariableIndex >= 0 && VariableIndex < GameAgent.GlobalData.Variables.Length
                            ? GameAgent.GlobalData.Variables[VariableIndex]
                            : null;
            }
        }
        /// <summary>
        /// Not serialized, so it must be assigned at runtime before a local shop can resolve its
        /// currency variable.
        /// </summary>
        [NewtonsoftJsonIgnore]
        [JsonIgnore]
        public ILocalDataSource LocalData { get; set; }

        private void OnCategoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset on the Categories collection clears the flattened cache.
            items = null;
        }
    }
}

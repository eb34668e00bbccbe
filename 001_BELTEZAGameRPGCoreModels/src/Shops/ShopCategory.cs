/*
 * Defines a named, observable group of ShopItem entries, which Shop combines into its single Items
 * list. Each instance gets its own Guid as UniqueID.
 */
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Shops
{
    public class ShopCategory : Observable, IUniqueID
    {
        #region Fields
        private BulkObservableCollection<ShopItem> items;
        private string name;
        #endregion Fields

        #region Constructors
        public ShopCategory()
        {
            // Starts with an empty collection, so a new category adds nothing to Shop.Items
            // instead of holding a null list.
            this.Items = new BulkObservableCollection<ShopItem>();
        }
        #endregion Constructors

        #region Properties
        public BulkObservableCollection<ShopItem> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                this.UpdateProperty(ref this.items, value);
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.UpdateProperty(ref this.name, value);
            }
        }

        /// <summary>
        /// Both JSON serializers skip this property, so a deserialized category gets a fresh Guid
        /// from the initializer instead of a stored one.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Guid UniqueID { get; set; } = Guid.NewGuid();
        #endregion Properties
    }
}

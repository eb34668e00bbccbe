/*
 * Groups items under a named type with an optional sound effect and an optional stacking cap,
 * which ItemBase.Maximum reads by index.
 */
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Items
{
    public class ItemType : Observable
    {
        #region Fields

        /// <summary>
        /// Null means the type sets no cap, so Maximum falls back to the inventory-wide limit and
        /// then to int.MaxValue.
        /// </summary>
        private int? maximumStackedItems;
        private string name;
        private Sound soundEffect;

        #endregion Fields

        #region Properties

        public int? MaximumStackedItems
        {
            get => maximumStackedItems;
            set => this.UpdateProperty(ref maximumStackedItems, value, nameof(MaximumStackedItems));
        }
        public string Name
        {
            get => name;
            set => this.UpdateProperty(ref name, value, nameof(Name));
        }

        public Sound SoundEffect
        {
            get => soundEffect;
            set => this.UpdateProperty(ref soundEffect, value, nameof(SoundEffect));
        }

        #endregion Properties
    }
}

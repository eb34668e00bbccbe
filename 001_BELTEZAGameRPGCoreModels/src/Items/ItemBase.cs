/*
 * Supplies the fields shared by every inventory entry: cost, description, icon, item type, name,
 * tags, weight, stack flags and a unique ID. Most setters go through UpdateProperty, but
 * ReferenceEquipmentIndex, ReferenceItemIndex and UniqueID are plain auto-properties. Maximum is
 * computed on each read from the global RPGAgent.Database, so that database must be in place when
 * it is read, and both serializers' ignore attributes keep it out of JSON.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Items
{
    public abstract class ItemBase : Observable, IUniqueID, ITagsContainer
    {
        #region Fields

        private int cost;
        private string description;
        private int? icon;
        private CharacterModel iconModel = new();
        private bool isInstanced = false;
        private bool isRequired = false;
        /// <summary>
        /// ItemType starts at -1, and Maximum passes this value as the index to
        /// GetValueAtIndexOrDefault on the item types list.
        /// </summary>
        private int itemType = -1;
        private string name;
        private Tags tags = new Tags();
        private int? weight = 0;

        #endregion Fields

        #region Properties

        public int Cost
        {
            get => cost;
            set => this.UpdateProperty(ref cost, value, nameof(Cost));
        }
        public string Description
        {
            get => description;
            set => this.UpdateProperty(ref description, value, nameof(Description));
        }
        public int? Icon
        {
            get => icon;
            set => this.UpdateProperty(ref icon, value, nameof(Icon));
        }
        public CharacterModel IconModel
        {
            get => iconModel;
            set => this.UpdateProperty(ref iconModel, value, nameof(IconModel));
        }
        public bool IsInstanced
        {
            get => isInstanced;
            set => this.UpdateProperty(ref isInstanced, value, nameof(IsInstanced));
        }
        public bool IsRequired
        {
            get => isRequired;
            set => this.UpdateProperty(ref isRequired, value, nameof(IsRequired));
        }
        public int ItemType
        {
            get => itemType;
            set => this.UpdateProperty(ref itemType, value, nameof(ItemType));
        }
        /// <summary>
        /// Picks the stack limit in this order: 1 for an instanced item, then the matching item
        /// type's MaximumStackedItems, then the inventory-wide MaximumStackedItems, then
        /// int.MaxValue. For example, a non-instanced item whose type has a null limit, with a
        /// system limit of 20, gets 20; if both limits are null, it gets int.MaxValue.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public virtual int Maximum => IsInstanced ? 1 : RPGAgent.Database.ItemTypes.GetValueAtIndexOrDefault(ItemType)?.MaximumStackedItems ?? RPGAgent.Database.System.Inventory.MaximumStackedItems ?? int.MaxValue;
        public string Name
        {
            get => name;
            set => this.UpdateProperty(ref name, value, nameof(Name));
        }
        /// <summary>
        /// This is for run-time cases to identify what the index of the data entry is.
        /// A value of -1 means no equipment referenced.
        /// </summary>
        public int ReferenceEquipmentIndex { get; set; } = -1;
        /// <summary>
        /// This is for run-time cases to identify what the index of the data entry is.
        /// A value of -1 means no item referenced.
        /// </summary>
        public int ReferenceItemIndex { get; set; } = -1;
        public Tags Tags
        {
            get => tags;
            set => this.UpdateProperty(ref tags, value, nameof(Tags));
        }
        public int? Weight
        {
            get => weight;
            set => this.UpdateProperty(ref weight, value, nameof(Weight));
        }

        public Guid UniqueID { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Each new instance draws a fresh Guid, and the public setter lets a caller replace it
        /// afterwards.
        /// </summary>
        protected ItemBase()
        {
            UniqueID = Guid.NewGuid();
        }

        #endregion Constructors
    }
}

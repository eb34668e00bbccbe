/*
 * Lets scripts read a property of a shop sell item into a variable, or one of its flags into a
 * switch. The item is named by a GUID string stored in a source variable at SourceIndex. That
 * variable comes from the local variables when IsLocal is set and from the global data otherwise.
 * GetByUniqueID then scans the current shop's sell items for that GUID. ShopSellItemProperty
 * chooses what SetVariable writes, and ShopSellItemFlag chooses what SetSwitch writes. When the
 * source variable is missing, does not parse as a GUID, or matches no sell item, the target is
 * left as it was.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// A data source for retrieving properties of a sell item from a shop inventory.
    /// </summary>
    [JsonTypeRegistry(typeof(ShopSellItemDataSource), typeof(DataSource))]
    public class ShopSellItemDataSource : UniqueIDDataSource
    {
        /// <summary>
        /// Selects the flag SetSwitch writes; GetProperty(false) returns its description.
        /// </summary>
        private ShopSellItemFlag shopSellItemFlag;
        /// <summary>
        /// Gets or sets the flag property to retrieve.
        /// </summary>
        public ShopSellItemFlag ShopSellItemFlag { get => shopSellItemFlag;
            set => UpdateProperty(ref shopSellItemFlag, value);
        }

        /// <summary>
        /// Selects the value SetVariable writes; GetProperty(true) returns its description.
        /// </summary>
        private ShopSellItemProperty shopSellItemProperty;
        /// <summary>
        /// Gets or sets the property to retrieve.
        /// </summary>
        public ShopSellItemProperty ShopSellItemProperty { get => shopSellItemProperty;
            set => UpdateProperty(ref shopSellItemProperty, value);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Shop Sell Item";

        /// <inheritdoc/>
        public override object GetByUniqueID(Guid uniqueID)
        {
            // With no current shop or no sell item list, the result is null, the same as for a
            // GUID that is not found. If IDs repeat, the first match in list order wins.
            if (RPGAgent.ShopManager.Shop?.SellItems != null)
            {
                for (int i = 0; i < RPGAgent.ShopManager.Shop.SellItems.Count; i++)
                {
                    ShopSellItem sellItem = RPGAgent.ShopManager.Shop.SellItems[i];
                    if (sellItem.UniqueID == uniqueID)
                        return sellItem;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public override string GetProperty(bool isVariable = true) => isVariable ? ShopSellItemProperty.GetDescription() : ShopSellItemFlag.GetDescription();

        /// <inheritdoc/>
        /// <param name="variable">The variable to modify.</param>
        /// <param name="localDataSource">The data source containing runtime variables.</param>
        public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
        {
            // localDataSource is consulted only when IsLocal is set; otherwise the global
            // variables are read.
            Variable sourceVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);
            // The && chain keeps the order: the GUID is parsed only if the variable exists, and
            // the shop is searched only for a parsed GUID.
            if (sourceVariable != null && Guid.TryParse(sourceVariable.Value, out Guid uniqueID) && GetByUniqueID(uniqueID) is ShopSellItem shopSellItem)
            {
                // Property values without a case here leave the variable unchanged.
                switch (ShopSellItemProperty)
                {
                    case ShopSellItemProperty.Name:
                        variable.Set(shopSellItem.Name);
                        break;
                    case ShopSellItemProperty.Quantity:
                        variable.Set(shopSellItem.Quantity);
                        break;
                    case ShopSellItemProperty.BaseSellPrice:
                        variable.Set(shopSellItem.BaseSellPrice);
                        break;
                    case ShopSellItemProperty.SellPrice:
                        variable.Set(shopSellItem.SellPrice);
                        break;
                    case ShopSellItemProperty.UnitSellPrice:
                        variable.Set(shopSellItem.UnitSellPrice);
                        break;
                    case ShopSellItemProperty.Rank:
                        // Rank exists only for equipment; every other slot writes -1. The cast
                        // depends on IsEquipment meaning that ItemBase is Equipment.
                        variable.Set(shopSellItem.InventorySlot.IsEquipment ? ((Equipment)shopSellItem.InventorySlot.ItemBase).Rank : -1);
                        break;
                    case ShopSellItemProperty.ItemIndex:
                        // The index is reported for items and equipment alike; any other slot kind
                        // writes -1.
                        variable.Set((shopSellItem.InventorySlot.IsItem || shopSellItem.InventorySlot.IsEquipment) ? shopSellItem.InventorySlot.Index : -1);
                        break;
                    case ShopSellItemProperty.ItemUniqueID:
                        // A present item writes its GUID as a string, but an empty slot writes the
                        // integer -1, so the variable's value type depends on the slot.
                        if (shopSellItem.InventorySlot.ItemBase != null)
                            variable.Set(shopSellItem.InventorySlot.ItemBase.UniqueID.ToString());
                        else
                            variable.Set(-1);
                        break;
                    case ShopSellItemProperty.Owned:
                        // Counts the slot's Items; a null slot gives 0.
                        variable.Set(shopSellItem.InventorySlot?.Items.Count ?? 0);
                        break;
                }
            }
        }

        /// <inheritdoc/>
        public override void SetSwitch(ref bool @switch, ILocalDataSource localDataSource = null)
        {
            Variable sourceVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);
            if (sourceVariable != null && Guid.TryParse(sourceVariable.Value, out Guid uniqueID) && GetByUniqueID(uniqueID) is ShopSellItem shopSellItem)
            {
                // Flag values without a case here leave the switch unchanged.
                switch (ShopSellItemFlag)
                {
                    case ShopSellItemFlag.IsItem:
                        @switch = shopSellItem.InventorySlot.IsItem;
                        break;
                    case ShopSellItemFlag.IsEquipment:
                        @switch = shopSellItem.InventorySlot.IsEquipment;
                        break;
                    case ShopSellItemFlag.IsRequired:
                        // An empty slot has no ItemBase and reports false.
                        @switch = shopSellItem.InventorySlot.ItemBase?.IsRequired ?? false;
                        break;
                    case ShopSellItemFlag.IsEmpty:
                        // True exactly when the slot holds no ItemBase.
                        @switch = shopSellItem.InventorySlot.ItemBase == null;
                        break;
                }
            }
        }
    }
}

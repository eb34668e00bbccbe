/*
 * Resolves one item of the currently open shop and exposes its fields and flags to scripts.
 * SetVariable and SetSwitch read the item's unique ID as text from the variable at SourceIndex,
 * taken from the local or global set according to IsLocal. They parse it as a GUID and find the
 * item with GetByUniqueID, a linear search of the shop's items. ShopItemProperty picks the value
 * copied into a variable, and ShopItemFlag picks the value copied into a switch. When the ID is
 * missing, unparsable or unknown, neither output is changed.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
	[JsonTypeRegistry(typeof(ShopItemDataSource), typeof(DataSource))]
	public class ShopItemDataSource : UniqueIDDataSource
	{
		#region Fields 

		/// <summary>
		/// Position in the item's cost list, read only by the ItemCostUniqueID case.
		/// </summary>
		private VariableOrValue parameterIndex = new VariableOrValue();
		private ShopItemFlag shopItemFlag;
		private ShopItemProperty shopItemProperty;

		#endregion

		#region Properties

		public VariableOrValue ParameterIndex
		{
			get => parameterIndex;
			set => UpdateProperty(ref parameterIndex, value);
		}

		public ShopItemFlag ShopItemFlag
		{
			get => shopItemFlag;
			set => UpdateProperty(ref shopItemFlag, value);
		}

		public ShopItemProperty ShopItemProperty
		{
			get => shopItemProperty;
			// Also passes IsIndexRequired's name, since that value depends on ShopItemProperty.
			set => UpdateProperty(ref shopItemProperty, value, nameof(IsIndexRequired));
		}

		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
		public bool IsIndexRequired
		{
			get => ShopItemProperty == ShopItemProperty.ItemCostUniqueID;
		}

		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
		public override string Name
		{
			get => "Shop Item";
		}

		#endregion

		#region Methods

		public override object GetByUniqueID(Guid uniqueID)
		{
			// The null-conditional count makes the comparison false when no shop is open, so the
			// search returns null without touching Items.
			for (int i = 0; i < RPGAgent.ShopManager.Shop?.Items?.Count; i++)
			{
				Models.Shops.ShopItem shopItem = RPGAgent.ShopManager.Shop.Items[i];

				if (shopItem.UniqueID == uniqueID)
				{
					return shopItem;
				}
			}

			return null;
		}

		public override string GetProperty(bool isVariable = true)
		{
			return isVariable ? ShopItemProperty.GetDescription() : ShopItemFlag.GetDescription();
		}

		public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
		{
			string uniqueIDText = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex)?.Value;

			if (uniqueIDText is not null && Guid.TryParse(uniqueIDText, out Guid uniqueID))
			{
				ShopItem shopItem = GetByUniqueID(uniqueID) as ShopItem;

				if (shopItem is not null)
				{
					switch (ShopItemProperty)
					{
						case ShopItemProperty.Name:
							variable.Set(shopItem.Name);
							break;
						case ShopItemProperty.Quantity:
							variable.Set(shopItem.Quantity);
							break;
						case ShopItemProperty.CurrencyCost:
							variable.Set(shopItem.CurrencyCost);
							break;
						case ShopItemProperty.UnitCurrencyCost:
							variable.Set(shopItem.UnitCurrencyCost);
							break;
						case ShopItemProperty.ItemCostCount:
							// An item without a cost list counts as having 0 costs.
							variable.Set(shopItem.ItemCosts?.Count ?? 0);
							break;
						case ShopItemProperty.ItemCostUniqueID:
							int index = ParameterIndex.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

							// Out-of-range positions give an empty string. With two costs, index 0
							// or 1 yields an ID, while index 2 or -1 yields an empty string.
							if (index >= 0 && index < shopItem.ItemCosts.Count)
							{
								variable.Set(shopItem.ItemCosts[index].UniqueID.ToString());
							}
							else
							{
								variable.Set(string.Empty);
							}

							break;
						case ShopItemProperty.Rank:
							variable.Set(shopItem.IsEquipment && shopItem.Rank.HasValue ? shopItem.Rank.Value : -1);
							break;
						case ShopItemProperty.ItemIndex:
							// An index is reported only for item and equipment entries; anything
							// else gives -1.
							variable.Set(shopItem.IsItem || shopItem.IsEquipment ? shopItem.Index : -1);
							break;
						case ShopItemProperty.ItemUniqueID:
							if (shopItem.IsItem && shopItem.Item is not null)
							{
								variable.Set(shopItem.Item.UniqueID.ToString());
							}
							else if (shopItem.IsEquipment && shopItem.Equipment is not null)
							{
								variable.Set(shopItem.Equipment.UniqueID.ToString());
							}
							else
							{
								// Stores the integer -1 rather than a string when no item or
								// equipment object is attached.
								variable.Set(-1);
							}

							break;
						case ShopItemProperty.Maximum:
							variable.Set(shopItem.Maximum);
							break;
						case ShopItemProperty.ItemType:
							variable.Set(shopItem.ItemType);
							break;
					}
				}
			}
		}

		public override void SetSwitch(ref bool @switch, ILocalDataSource localDataSource = null)
		{
			string uniqueIDText = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex)?.Value;

			if (uniqueIDText is not null && Guid.TryParse(uniqueIDText, out Guid uniqueID))
			{
				ShopItem shopItem = GetByUniqueID(uniqueID) as ShopItem;

				if (shopItem is not null)
				{
					switch (ShopItemFlag)
					{
						case ShopItemFlag.IsItem:
							@switch = shopItem.IsItem;
							break;
						case ShopItemFlag.IsEquipment:
							@switch = shopItem.IsEquipment;
							break;
						case ShopItemFlag.IsScript:
							@switch = shopItem.IsScript;
							break;
						case ShopItemFlag.IsCostOverridden:
							// The cost counts as overridden whenever OverriddenCost is set,
							// whatever its contents.
							@switch = shopItem.OverriddenCost is not null;
							break;
						case ShopItemFlag.IsCostMet:
							// IsCostMet, IsCurrencyCostMet and IsItemCostMet are read from the
							// item as they stand; nothing here computes them.
							@switch = shopItem.IsCostMet;
							break;
						case ShopItemFlag.IsCurrencyCostMet:
							@switch = shopItem.IsCurrencyCostMet;
							break;
						case ShopItemFlag.IsItemCostMet:
							@switch = shopItem.IsItemCostMet;
							break;
					}
				}
			}
		}

		#endregion
	}
}

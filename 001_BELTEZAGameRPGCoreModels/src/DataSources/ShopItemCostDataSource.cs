/*
 * Resolves one cost entry of an item in the currently open shop and exposes its fields to scripts.
 * The entry's unique ID is read as text from the variable at SourceIndex, taken from the local set
 * when IsLocal is true and the global set otherwise. GetByUniqueID then searches every shop item's
 * cost list for that ID. If the text is missing, is not a GUID or matches no cost, SetVariable and
 * SetSwitch leave their output untouched.
 */
using BELTEZA.Game.RPGCore.Agents;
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
	[JsonTypeRegistry(typeof(ShopItemCostDataSource), typeof(DataSource))]
	public class ShopItemCostDataSource : UniqueIDDataSource
	{
		#region Fields 

		private VariableOrValue parameterIndex = new VariableOrValue();
		private ShopItemCostFlag shopItemCostFlag;
		private ShopItemCostProperty shopItemCostProperty;

		#endregion

		#region Properties

		public VariableOrValue ParameterIndex
		{
			get => parameterIndex;
			set => UpdateProperty(ref parameterIndex, value);
		}

		public ShopItemCostFlag ShopItemCostFlag
		{
			get => shopItemCostFlag;
			set => UpdateProperty(ref shopItemCostFlag, value);
		}

		public ShopItemCostProperty ShopItemCostProperty
		{
			get => shopItemCostProperty;
			set => UpdateProperty(ref shopItemCostProperty, value);
		}

		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
		public override string Name
		{
			get => "Shop Item Cost";
		}

		#endregion

		#region Methods

		public override object GetByUniqueID(Guid uniqueID)
		{
			// When no shop is open the count is null, and i < null is false, so the loop does not
			// run and the method returns null.
			for (int i = 0; i < RPGAgent.ShopManager.Shop?.Items?.Count; i++)
			{
				Models.Shops.ShopItem shopItem = RPGAgent.ShopManager.Shop.Items[i];

				for (int j = 0; j < shopItem.ItemCosts.Count; j++)
				{
					Shops.ShopItemCost shopItemCost = shopItem.ItemCosts[j];

					if (shopItemCost.UniqueID == uniqueID)
					{
						return shopItemCost;
					}
				}
			}

			return null;
		}

		public override string GetProperty(bool isVariable = true)
		{
			return isVariable ? ShopItemCostProperty.GetDescription() : ShopItemCostFlag.GetDescription();
		}

		public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
		{
			// When IsLocal is true but no local source was given, null is passed as the variable
			// set.
			string uniqueIDText = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex)?.Value;

			if (uniqueIDText is not null && Guid.TryParse(uniqueIDText, out Guid uniqueID))
			{
				// The as cast yields null rather than throwing if the lookup returns something
				// other than a ShopItemCost.
				Models.Shops.ShopItemCost shopItemCost = GetByUniqueID(uniqueID) as Models.Shops.ShopItemCost;

				if (shopItemCost is not null)
				{
					switch (ShopItemCostProperty)
					{
						case ShopItemCostProperty.Name:
							variable.Set(shopItemCost.Name);
							break;
						case ShopItemCostProperty.Quantity:
							variable.Set(shopItemCost.Quantity);
							break;
						case ShopItemCostProperty.Rank:
							// -1 stands for no rank: either the cost is not equipment, or it is
							// equipment without a rank.
							variable.Set(shopItemCost.IsEquipment && shopItemCost.Rank.HasValue ? shopItemCost.Rank.Value : -1);
							break;
						case ShopItemCostProperty.ItemIndex:
							variable.Set(shopItemCost.IsItem || shopItemCost.IsEquipment ? shopItemCost.Index : -1);
							break;
						case ShopItemCostProperty.ItemUniqueID:
							if (shopItemCost.IsItem && shopItemCost.Item is not null)
							{
								variable.Set(shopItemCost.Item.UniqueID.ToString());
							}
							else if (shopItemCost.IsEquipment && shopItemCost.Equipment is not null)
							{
								variable.Set(shopItemCost.Equipment.UniqueID.ToString());
							}
							else
							{
								// Unlike the other branches, this stores the integer -1 rather
								// than a string when neither an item nor an equipment is attached.
								variable.Set(-1);
							}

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
				Models.Shops.ShopItemCost shopItemCost = GetByUniqueID(uniqueID) as Models.Shops.ShopItemCost;

				if (shopItemCost is not null)
				{
					switch (ShopItemCostFlag)
					{
						case ShopItemCostFlag.IsItem:
							@switch = shopItemCost.IsItem;
							break;
						case ShopItemCostFlag.IsEquipment:
							@switch = shopItemCost.IsEquipment;
							break;
						case ShopItemCostFlag.IsEquipmentRank:
							// Uses the same condition as the Rank case in SetVariable, so this
							// switch is true exactly when Rank would take the Rank.Value branch.
							@switch = shopItemCost.IsEquipment && shopItemCost.Rank.HasValue;
							break;
					}
				}
			}
		}

		#endregion
	}
}

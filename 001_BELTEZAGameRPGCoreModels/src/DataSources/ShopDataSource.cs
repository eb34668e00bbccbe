/*
 * Exposes the shop currently held by RPGAgent.ShopManager to scripts. SetVariable copies the
 * property chosen by ShopProperty into a script variable, and SetSwitch copies the flag chosen by
 * ShopFlag into a boolean. When no shop is open, numeric properties yield -1, names and unique IDs
 * yield an empty string, and flags yield false. The three unique-ID properties pick an element by
 * position, and ParameterIndex supplies that position.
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
	[JsonTypeRegistry(typeof(ShopDataSource), typeof(DataSource))]
	public class ShopDataSource : DataSource
	{
		#region Fields 

		/// <summary>
		/// Position read by the ItemUniqueID, SellItemUniqueID and CategoryUniqueID cases. It is
		/// evaluated against the variable sets each time one of those cases runs.
		/// </summary>
		private VariableOrValue parameterIndex = new VariableOrValue();
		private ShopFlag shopFlag;
		private ShopProperty shopProperty;

		#endregion

		#region Properties 

		public VariableOrValue ParameterIndex
		{
			get => parameterIndex;
			set => UpdateProperty(ref parameterIndex, value);
		}

		public ShopFlag ShopFlag
		{
			get => shopFlag;
			set => UpdateProperty(ref shopFlag, value);
		}

		public ShopProperty ShopProperty
		{
			get => shopProperty;
			// Also passes IsIndexRequired's name, because that property's value is derived from
			// ShopProperty.
			set => UpdateProperty(ref shopProperty, value, nameof(IsIndexRequired));
		}

		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
		public bool IsIndexRequired
		{
			// True exactly for the three properties whose SetVariable case reads ParameterIndex.
			// For example, ItemCount gives false and CategoryUniqueID gives true.
			get => ShopProperty is ShopProperty.ItemUniqueID or ShopProperty.SellItemUniqueID || ShopProperty is ShopProperty.CategoryUniqueID;
		}

		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
		public override string Name
		{
			get => "Shop";
		}

		#endregion

		#region Methods 

		public override object GetByUniqueID(Guid uniqueID)
		{
			// This source has nothing to look up by unique ID, so the result is always null.
			return null;
		}

		public override string GetProperty(bool isVariable = true)
		{
			// isVariable chooses which enum is described: the property when feeding a variable,
			// the flag when feeding a switch.
			return isVariable ? ShopProperty.GetDescription() : ShopFlag.GetDescription();
		}

		public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
		{
			switch (ShopProperty)
			{
				case ShopProperty.Name:
					variable.Set(RPGAgent.ShopManager.Shop?.Name ?? string.Empty);
					break;
				case ShopProperty.ItemCount:
					// -1 marks that no shop is open, which keeps it distinct from an open shop
					// with no items (0).
					variable.Set(RPGAgent.ShopManager.Shop?.Items.Count ?? -1);
					break;
				case ShopProperty.ItemUniqueID:
					// The index is evaluated before the shop check, using the local variables when
					// a local source is given and the global ones.
					int index = ParameterIndex.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

					// A closed shop gives an empty string. On an open shop, an index outside
					// 0..Count-1 matches neither branch and leaves the variable as it was; with
					// three items, index 3 sets nothing.
					if (RPGAgent.ShopManager.Shop is null)
					{
						variable.Set(string.Empty);
					}
					else if (index >= 0 && index < RPGAgent.ShopManager.Shop.Items.Count)
					{
						variable.Set(RPGAgent.ShopManager.Shop.Items[index].UniqueID.ToString());
					}

					break;
				case ShopProperty.SellItemCount:
					variable.Set(RPGAgent.ShopManager.Shop?.SellItems.Count ?? -1);
					break;
				case ShopProperty.SellItemUniqueID:
					index = ParameterIndex.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

					if (RPGAgent.ShopManager.Shop is null)
					{
						variable.Set(string.Empty);
					}
					else if (index >= 0 && index < RPGAgent.ShopManager.Shop.SellItems.Count)
					{
						variable.Set(RPGAgent.ShopManager.Shop.SellItems[index].UniqueID.ToString());
					}

					break;
				case ShopProperty.BuyModifier:
					// The modifier is itself evaluated against the same variable sets, so a
					// modifier bound to a variable yields that variable's current value.
					variable.Set(RPGAgent.ShopManager.Shop?.BuyModifier.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables) ?? -1);
					break;
				case ShopProperty.SellModifier:
					variable.Set(RPGAgent.ShopManager.Shop?.SellModifier.EvaluateFloatingPoint(localDataSource?.Variables, GameAgent.GlobalData.Variables) ?? -1);
					break;
				case ShopProperty.Currency:
					variable.Set(RPGAgent.ShopManager.Shop?.Currency ?? -1);
					break;
				case ShopProperty.CurrencyVariableIndex:
					variable.Set(RPGAgent.ShopManager.Shop?.VariableIndex ?? -1);
					break;
				case ShopProperty.CategoryCount:
					variable.Set(RPGAgent.ShopManager.Shop?.Categories.Count ?? -1);
					break;
				case ShopProperty.CategoryUniqueID:
					index = ParameterIndex.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

					if (RPGAgent.ShopManager.Shop is null)
					{
						variable.Set(string.Empty);
					}
					else if (index >= 0 && index < RPGAgent.ShopManager.Shop.Categories.Count)
					{
						variable.Set(RPGAgent.ShopManager.Shop.Categories[index].UniqueID.ToString());
					}

					break;
			}
		}

		public override void SetSwitch(ref bool @switch, ILocalDataSource localDataSource = null)
		{
			switch (ShopFlag)
			{
				case ShopFlag.IsBuyAllowed:
					@switch = RPGAgent.ShopManager.Shop?.IsBuyAllowed.Evaluate(localDataSource?.Switches, GameAgent.GlobalData.Switches) ?? false;
					break;
				case ShopFlag.IsSellAllowed:
					@switch = RPGAgent.ShopManager.Shop?.IsSellAllowed.Evaluate(localDataSource?.Switches, GameAgent.GlobalData.Switches) ?? false;
					break;
				case ShopFlag.IsCurrencyMoney:
					@switch = RPGAgent.ShopManager.Shop?.UseMoney ?? false;
					break;
				case ShopFlag.IsCurrencyVariable:
					@switch = RPGAgent.ShopManager.Shop?.UseVariable ?? false;
					break;
				case ShopFlag.IsCurrencyVariableLocal:
					// The && short-circuits when no shop is open, so Shop.IsLocal is only read on
					// a non-null shop.
					@switch = (RPGAgent.ShopManager.Shop?.UseVariable ?? false) && RPGAgent.ShopManager.Shop.IsLocal;
					break;
				case ShopFlag.IsCurrencyVariableGlobal:
					@switch = (RPGAgent.ShopManager.Shop?.UseVariable ?? false) && !RPGAgent.ShopManager.Shop.IsLocal;
					break;
			}
		}

		#endregion
	}
}

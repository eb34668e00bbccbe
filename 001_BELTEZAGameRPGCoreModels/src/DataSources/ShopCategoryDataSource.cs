/*
 * Exposes a category of the shop currently held by RPGAgent.ShopManager to scripts. A variable at
 * SourceIndex holds the category's unique ID as text, and GetByUniqueID finds it among the shop's
 * categories. SetVariable then writes the category's name, its item count or the unique ID of one
 * item chosen by ParameterIndex. Only variables are described; the switch description is an empty
 * string.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Core;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.DataManagement;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.DataSources;

[JsonTypeRegistry(typeof(ShopCategoryDataSource), typeof(DataSource))]
public class ShopCategoryDataSource : UniqueIDDataSource {

    #region Fields

    private VariableOrValue parameterIndex = new VariableOrValue();
    private ShopCategoryProperty shopCategoryProperty;

    #endregion

    #region Properties

    public VariableOrValue ParameterIndex {
        get => parameterIndex;
        set => UpdateProperty(ref parameterIndex, value);
    }

    public ShopCategoryProperty ShopCategoryProperty {
        get => shopCategoryProperty;
        set => UpdateProperty(ref shopCategoryProperty, value);
    }

    /// <summary>
    /// Computed from ShopCategoryProperty; true only for ItemUniqueID, the one case that reads
    /// ParameterIndex.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsIndexRequired => ShopCategoryProperty == ShopCategoryProperty.ItemUniqueID;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Shop Category";
    #endregion

    #region Methods

    /// <summary>
    /// Linear scan of the current shop's categories; returns null when Shop or its Categories is
    /// null, or when no ID matches.
    /// </summary>
    public override object? GetByUniqueID(Guid uniqueID) {
        if (RPGAgent.ShopManager.Shop?.Categories is not null) {
            for (var i = 0; i < RPGAgent.ShopManager.Shop.Categories.Count; i++) {
                var category = RPGAgent.ShopManager.Shop.Categories[i];
                if (category.UniqueID == uniqueID) {
                    return category;
                }
            }
        }

        return null;
    }

    public override string GetProperty(bool isVariable = true)
        => isVariable ? ShopCategoryProperty.GetDescription() : string.Empty;

    public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null) {
        // Local or global variables are chosen by IsLocal; the value must parse as a Guid and
        // resolve to a ShopCategory, or nothing is written.
        if (GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex) is Variable v &&
            Guid.TryParse(v.Value, out var uniqueID)) {

            if (GetByUniqueID(uniqueID) is ShopCategory category) {
                switch (ShopCategoryProperty) {
                    case ShopCategoryProperty.Name:
                        variable.Set(category.Name);
                        break;
                    case ShopCategoryProperty.ItemCount:
                        // A null item list counts as 0.
                        variable.Set(category.Items?.Count ?? 0);
                        break;
                    case ShopCategoryProperty.ItemUniqueID:
                        // Only this case evaluates ParameterIndex.
                        var index = ParameterIndex.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
                        // A failed index writes an empty string instead of leaving the variable as
                        // it was: with 2 items, index 2 or -1 both store an empty string, and so
                        // does a null item list.
                        if (category.Items is not null && index >= 0 &&
                            index < category.Items.Count) {
                            variable.Set(category.Items[index].UniqueID.ToString());
                        } else {
                            variable.Set(string.Empty);
                        }
                        break;
                }
            }


        }
    }
    #endregion
}

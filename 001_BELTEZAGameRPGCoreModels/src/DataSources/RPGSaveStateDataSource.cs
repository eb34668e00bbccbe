/*
 * Exposes a save-state summary to event scripts as a data source. A variable at SourceIndex holds
 * a save state's unique ID as text, and GetByUniqueID finds the matching entry in
 * GameAgent.DataManagement.States. SetVariable or SetSwitch then copies one chosen field of that
 * summary into a target variable or switch. RPGSaveStateProperty selects what SetVariable writes
 * and RPGSaveStateFlag selects what SetSwitch writes. ParameterIndex only matters for the Tag
 * property, where it supplies the tag key. Any failed step (no variable, text that is not a Guid,
 * no matching state, or a match that is not an RPGSaveStateSummary) leaves the target unchanged.
 */
using System;
using System.Linq;
using System.Text.Json;
using BELTEZA.Game.RPGCore.Core;
using BELTEZA.Game.RPGCore.Models.DataManagement;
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

[JsonTypeRegistry(typeof(RPGSaveStateDataSource), typeof(DataSource))]
public class RPGSaveStateDataSource : UniqueIDDataSource {

    #region Fields

    /// <summary>
    /// Evaluated as a string in SetVariable; used as the tag key when RPGSaveStateProperty is Tag
    /// and ignored otherwise.
    /// </summary>
    private VariableOrValue parameterIndex = new VariableOrValue();
    /// <summary>
    /// Chooses which boolean SetSwitch copies; values other than IsVisible and IsEmpty leave the
    /// switch untouched.
    /// </summary>
    private RPGSaveStateFlag rpgSaveStateFlag;
    private RPGSaveStateProperty rpgSaveStateProperty;

    #endregion

    #region Properties

    public VariableOrValue ParameterIndex {
        get => parameterIndex;
        set => UpdateProperty(ref parameterIndex, value);
    }

    public RPGSaveStateFlag RPGSaveStateFlag {
        get => rpgSaveStateFlag;
        set => UpdateProperty(ref rpgSaveStateFlag, value);
    }

    public RPGSaveStateProperty RPGSaveStateProperty {
        get => rpgSaveStateProperty;
        // Also passes the name of IsIndexRequired, since that computed value changes with this
        // property.
        set => UpdateProperty(ref rpgSaveStateProperty, value, nameof(IsIndexRequired));
    }

    /// <summary>
    /// True only for Tag, the one property that reads ParameterIndex.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsIndexRequired => RPGSaveStateProperty == RPGSaveStateProperty.Tag;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "RPG Save State";
    #endregion

    #region Methods

    /// <summary>
    /// Linear search of the loaded save states; returns the first whose UniqueID matches, or null
    /// when none does, including when the list is empty.
    /// </summary>
    public override object? GetByUniqueID(Guid uniqueID) {
        for (var i = 0; i < GameAgent.DataManagement.States.Count; i++) {
            var state = GameAgent.DataManagement.States[i];
            if (state.UniqueID == uniqueID) {
                return state;
            }
        }
        return null;
    }

    /// <summary>
    /// Variables are described by the selected property, switches by the selected flag.
    /// </summary>
    public override string GetProperty(bool isVariable = true)
        => isVariable ? RPGSaveStateProperty.GetDescription() : RPGSaveStateFlag.GetDescription();

    public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null) {
        // The source variable comes from the local data source when IsLocal is set, otherwise from
        // the global variables, and its text must parse as a Guid.
        if (GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex) is Variable v &&
            Guid.TryParse(v.Value, out var uniqueID)) {

            if (GetByUniqueID(uniqueID) is RPGSaveStateSummary summary) {

                // Evaluated for every property, but only the Tag case uses it.
                var index = ParameterIndex?.EvaluateString(localDataSource?.Variables,
                    GameAgent.GlobalData.Variables);

                switch (RPGSaveStateProperty) {
                    case RPGSaveStateProperty.Name:
                        variable.Set(summary.Title);
                        break;
                    case RPGSaveStateProperty.Index:
                        variable.Set(summary.Index);
                        break;
                    // Stores whole seconds, because the cast drops the fraction: an elapsed time
                    // of 90.7 seconds stores 90.
                    case RPGSaveStateProperty.ElapsedTotalSeconds:
                        variable.Set((int)summary.Elapsed.TotalSeconds);
                        break;
                    case RPGSaveStateProperty.CreatedYear:
                        variable.Set(summary.Created.Year);
                        break;
                    case RPGSaveStateProperty.CreatedMonth:
                        variable.Set(summary.Created.Month);
                        break;
                    case RPGSaveStateProperty.CreatedDay:
                        variable.Set(summary.Created.Day);
                        break;
                    case RPGSaveStateProperty.CreatedHour:
                        variable.Set(summary.Created.Hour);
                        break;
                    case RPGSaveStateProperty.CreatedMinute:
                        variable.Set(summary.Created.Minute);
                        break;
                    case RPGSaveStateProperty.UpdatedYear:
                        variable.Set(summary.Updated.Year);
                        break;
                    case RPGSaveStateProperty.UpdatedMonth:
                        variable.Set(summary.Updated.Month);
                        break;
                    case RPGSaveStateProperty.UpdatedDay:
                        variable.Set(summary.Updated.Day);
                        break;
                    case RPGSaveStateProperty.UpdatedHour:
                        variable.Set(summary.Updated.Hour);
                        break;
                    case RPGSaveStateProperty.UpdatedMinute:
                        variable.Set(summary.Updated.Minute);
                        break;
                    case RPGSaveStateProperty.Money:
                        variable.Set(summary.Money);
                        break;
                    case RPGSaveStateProperty.Steps:
                        variable.Set((int)summary.Steps);
                        break;
                    case RPGSaveStateProperty.Tag:
                        // A null or empty key skips the lookup, so the variable keeps its previous
                        // value.
                        if (!string.IsNullOrEmpty(index)) {
                            variable.Set(summary.Tags[index]);
                        }
                        break;
                }
            }


        }
    }

    public override void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null) {

        // Uses the same ID lookup as SetVariable; on any failure the switch keeps the value it was
        // passed in with.
        if (GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex) is Variable v &&
            Guid.TryParse(v.Value, out var uniqueID)) {

            if (GetByUniqueID(uniqueID) is RPGSaveStateSummary summary) {
                switch (RPGSaveStateFlag) {
                    case RPGSaveStateFlag.IsVisible:
                        @switch = summary.IsVisible;
                        break;
                    case RPGSaveStateFlag.IsEmpty:
                        @switch = summary.IsEmpty;
                        break;
                }
            }
        }
    }
    #endregion
}

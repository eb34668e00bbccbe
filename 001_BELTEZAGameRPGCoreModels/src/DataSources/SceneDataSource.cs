/*
 * Reads counts and unique IDs of objects in the scene currently held by GameAgent.SceneEngine into
 * script variables. SetVariable evaluates ParameterIndex as an integer, then SceneProperty chooses
 * either a count or the unique ID at that index. These come from private helpers that recognize
 * map and battle scenes and fall back to empty lists or zero for anything else. Physics objects
 * are not a separate list: they are the actors followed by the doodads, indexed as one combined
 * sequence. This source has no switch description and never resolves objects by unique ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.DataSources;

[JsonTypeRegistry(typeof(SceneDataSource), typeof(DataSource))]
public class SceneDataSource : DataSource {

    #region Fields

    private VariableOrValue parameterIndex = new VariableOrValue();
    private SceneProperty sceneProperty;

    #endregion

    #region Properties

    public VariableOrValue ParameterIndex {
        get => parameterIndex;
        set => UpdateProperty(ref parameterIndex, value);
    }

    public SceneProperty SceneProperty {
        get => sceneProperty;
        // Also passes the name of IsIndexRequired, which is computed from this property.
        set => UpdateProperty(ref sceneProperty, value, nameof(IsIndexRequired));
    }

    /// <summary>
    /// True for the four per-index ID properties, the ones that read ParameterIndex.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsIndexRequired => SceneProperty == SceneProperty.ActorsUniqueIDAtIndex ||
                                   SceneProperty == SceneProperty.DoodadsUniqueIDAtIndex ||
                                   SceneProperty == SceneProperty.EntitiesUniqueIDAtIndex ||
                                   SceneProperty == SceneProperty.PhysicsObjectsUniqueIDAtIndex;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Scene";

    #endregion

    #region Methods

    /// <summary>
    /// Always null: scene objects are reached by index in SetVariable, not looked up by ID.
    /// </summary>
    public override object? GetByUniqueID(Guid uniqueID)
        => null;

    /// <summary>
    /// Switches have no description here, so the non-variable case returns null.
    /// </summary>
    public override string GetProperty(bool isVariable = true)
        => isVariable ? SceneProperty.GetDescription() : null;

    public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null) {

        // Evaluated once up front, even for the count properties, which ignore it.
        var index = ParameterIndex?.EvaluateInteger(localDataSource?.Variables,
            GameAgent.GlobalData.Variables);

        switch (SceneProperty) {
            // Each indexed case writes only when the index is non-null and inside 0 to count minus
            // 1; otherwise the variable keeps its previous value. A null element yields a null ID
            // string through the null-conditional access.
            case SceneProperty.PhysicsObjectsUniqueIDAtIndex:
                if (index != null &&
                    index.Value >= 0 &&
                    index.Value < GetPhysicsObjectCount()) {
                    variable.Set(GetPhysicsObject(index.Value)?.UniqueID.ToString());
                }
                break;
            case SceneProperty.PhysicsObjectsCount:
            variable.Set(GetPhysicsObjectCount());
                break;
            case SceneProperty.ActorsUniqueIDAtIndex:
                if (index != null &&
                    index.Value >= 0 &&
                    index.Value < GetActors().Count) {
                    variable.Set(GetActors()[index.Value]?.UniqueID.ToString());
                }
                break;
            case SceneProperty.ActorsCount:
                variable.Set(GetActors().Count);
                break;
            case SceneProperty.DoodadsUniqueIDAtIndex:
                if (index != null &&
                    index.Value >= 0 &&
                    index.Value < GetDoodads().Count) {
                    variable.Set(GetDoodads()[index.Value]?.UniqueID.ToString());
                }
                break;
            case SceneProperty.DoodadsCount:
                variable.Set(GetDoodads().Count);
                break;
            case SceneProperty.EntitiesUniqueIDAtIndex:
                if (index != null &&
                    index.Value >= 0 &&
                    index.Value < GetEntities().Count) {
                    variable.Set(GetEntities()[index.Value]?.UniqueID.ToString());
                }
                break;
            case SceneProperty.EntitiesCount:
                variable.Set(GetEntities().Count);
                break;
        }
    }

    /// <summary>
    /// Map and battle scenes both expose actors; any other current scene, or none at all, yields a
    /// new empty list so callers can use Count and indexing without null checks.
    /// </summary>
    private IReadOnlyList<IActor> GetActors() {
        if (GameAgent.SceneEngine.Current is ISceneMap scene) {
            return scene.Actors;
        }
        if (GameAgent.SceneEngine.Current is ISceneBattle battle) {
            return battle.Actors;
        }
        return new List<IActor>();
    }

    private IReadOnlyList<IDoodadInstance> GetDoodads() {
        if (GameAgent.SceneEngine.Current is ISceneMap scene) {
            return scene.Doodads;
        }
        if (GameAgent.SceneEngine.Current is ISceneBattle battle) {
            return battle.Doodads;
        }
        return new List<IDoodadInstance>();
    }

    /// <summary>
    /// Entities exist only on map scenes; in a battle this returns an empty list, so EntitiesCount
    /// is 0 there.
    /// </summary>
    private IReadOnlyList<IEntityActor> GetEntities() {
        if (GameAgent.SceneEngine.Current is ISceneMap scene) {
            return scene.Entities;
        }
        return new List<IEntityActor>();
    }

    /// <summary>
    /// Must agree with GetPhysicsObject, which indexes the same actors-then-doodads sequence: 3
    /// actors and 2 doodads give a count of 5.
    /// </summary>
    private int GetPhysicsObjectCount() {
        if (GameAgent.SceneEngine.Current is ISceneMap scene) {
            return scene.Actors.Count + scene.Doodads.Count;
        }
        if (GameAgent.SceneEngine.Current is ISceneBattle battle) {
            return battle.Actors.Count + battle.Doodads.Count;
        }
        return 0;
    }

    /// <summary>
    /// Indices below the actor count select an actor; larger ones are shifted down by that count
    /// into the doodads. With 3 actors, index 4 becomes 4 - 3 = 1 and returns Doodads[1]. An index
    /// beyond both lists returns null.
    /// </summary>
    private IPhysicsObject? GetPhysicsObject(int index) {
        if (GameAgent.SceneEngine.Current is ISceneMap scene) {
            if (index < scene.Actors.Count) {
                return scene.Actors[index];
            } else {
                index -= scene.Actors.Count;
                if (index < scene.Doodads.Count) {
                    return scene.Doodads[index];
                }
            }
        }
        if (GameAgent.SceneEngine.Current is ISceneBattle battle) {
            if (index < battle.Actors.Count) {
                return battle.Actors[index];
            } else {
                index -= battle.Actors.Count;
                if (index < battle.Doodads.Count) {
                    return battle.Doodads[index];
                }
            }
        }
        return null;
    }

    #endregion
}

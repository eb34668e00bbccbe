/*
 * Removes entity actors from the current scene and can also delete their saved records from the
 * party's persistent entity list. Execute picks a mode from the flags. IsAll clears every map
 * entity or battle actor. Otherwise IsAllPersisted or IsMapPersisted removes only the scene actors
 * that have a matching record on the current map. IsSpecific then removes the resolved Target in
 * addition to either mode. Every removal goes through RemoveActor, which flags the actor ignored,
 * takes it out of the rendering scene and, when RemovePersistence is set, drops its record through
 * RemovePersistedEntity.
 */
using System;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using System.Text.Json.Serialization;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts.Commands;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity
{
    [JsonTypeRegistry(typeof(EntityRemoveEntityCommand), typeof(Shared.Models.Scripts.Command))]
    public class EntityRemoveEntityCommand : EntityCommand, ISystemCommand
    {
        #region Fields

        private bool isAll = false;

        private bool isAllPersisted = false;

        private bool isMapPersisted = false;

        /// <summary>
        /// On by default, so a new command removes its Target even when a bulk mode is also chosen.
        /// </summary>
        private bool isSpecific = true;

        private bool removePersistence = true;

        /// <summary>
        /// Resolves the target by unique ID by default, the same kind of ID that
        /// RemovePersistedEntity compares against records.
        /// </summary>
        private ActorReference target = new()
        {
            IsIdentifiedByUniqueID = true,
        };

        #endregion

        #region Properties

        public bool IsAll { get => isAll; set => UpdateProperty(ref isAll, value); }

        public bool IsAllPersisted { get => isAllPersisted; set => UpdateProperty(ref isAllPersisted, value); }

        public bool IsMapPersisted { get => isMapPersisted; set => UpdateProperty(ref isMapPersisted, value); }

        public bool IsSpecific { get => isSpecific; set => UpdateProperty(ref isSpecific, value); }

        public bool RemovePersistence { get => removePersistence; set => UpdateProperty(ref removePersistence, value); }

        public ActorReference Target { get => target; set => UpdateProperty(ref target, value); }

        /// <summary>
        /// Computed metadata is ignored by both Newtonsoft.Json and System.Text.Json, so neither
        /// serializer writes it with the command's settings.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Remove Entity";

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Remove Entity";

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => EntityRemoveEntityCommandOrder;

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Entities";

        #endregion

        #region Methods

        public override void Execute(object parameter)
        {
            // IsAll takes precedence, so the persisted modes are never consulted when it is set.
            if (IsAll)
            {
                RemoveAll();
            }
            else if (IsAllPersisted || IsMapPersisted)
            {
                // Scene actors are removed first, so their records go through RemoveActor; the
                // block below then clears records for actors that were not in the scene.
                RemovePersistedEntitiesInScene();

                if (RemovePersistence)
                {
                    if (IsAllPersisted)
                    {
                        RPGAgent.Party.PersistentEntities.Clear();
                    }
                    else if (IsMapPersisted && GameAgent.SceneEngine.Current is ISceneMap map)
                    {
                        for (var i = 0; i < RPGAgent.Party.PersistentEntities.Count; i++)
                        {
                            var persistedEntity = RPGAgent.Party.PersistentEntities[i];

                            if (persistedEntity.MapID == map.Map.ID)
                            {
                                RPGAgent.Party.PersistentEntities.RemoveAt(i);
                                // Steps back after RemoveAt so the record that shifted into slot i
                                // is checked too: with MapIDs [5, 5, 7] on map 5, both 5s are
                                // removed and the 7 is kept.
                                i--;
                            }
                        }
                    }
                }
            }

            // Runs after either bulk branch, not instead of it; a Target that resolves to a
            // non-entity actor becomes null and is ignored.
            if (IsSpecific && Target != null)
            {
                RemoveTarget(Target.GetActor(parameter) as IEntityActor);
            }
        }

        /// <summary>
        /// This is the shared removal step for every mode: flag the actor ignored, take it out of
        /// the rendering scene, then drop its record if RemovePersistence is set.
        /// </summary>
        private void RemoveActor(ISceneMapRendering sceneActor, IActor actor)
        {
            actor.IsIgnored = true;
            sceneActor.RemoveActor(actor, true);

            if (RemovePersistence)
            {
                RemovePersistedEntity(actor.UniqueID);
            }
        }

        private void RemoveAll()
        {
            if (GameAgent.SceneEngine.Current is ISceneMapRendering sceneActor)
            {
                if (GameAgent.SceneEngine.Current is ISceneMap sceneMap)
                {
                    // Always removes index 0 until the list is empty, so each RemoveActor call
                    // must take that actor out of this list for the loop to end.
                    while (sceneMap.Entities.Count > 0)
                    {
                        RemoveActor(sceneActor, sceneMap.Entities[0]);
                    }
                }
                else if (GameAgent.SceneEngine.Current is ISceneBattle sceneBattle)
                {
                    while (sceneBattle.Actors.Count > 0)
                    {
                        RemoveActor(sceneActor, sceneBattle.Actors[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Matches each scene actor against the records by both map ID and unique ID, so a record
        /// with the same ID on another map is left alone.
        /// </summary>
        private void RemovePersistedEntitiesInScene()
        {
            if (GameAgent.SceneEngine.Current is ISceneMap sceneMap)
            {
                for (var i = 0; i < sceneMap.Entities.Count; i++)
                {
                    var actor = sceneMap.Entities[i];

                    for (var j = 0; j < RPGAgent.Party.PersistentEntities.Count; j++)
                    {
                        var record = RPGAgent.Party.PersistentEntities[j];

                        if (record.MapID == sceneMap.Map.ID && actor.UniqueID == record.UniqueID)
                        {
                            RemoveActor(sceneMap, actor);
                            // Steps i back so the next actor, now in slot i, is compared; the
                            // break ends the inner scan because RemoveActor may have changed the
                            // record list.
                            i--;
                            break;
                        }
                    }
                }
            }
            else if (GameAgent.SceneEngine.Current is ISceneBattle sceneBattle)
            {
                for (var i = 0; i < sceneBattle.Actors.Count; i++)
                {
                    var actor = sceneBattle.Actors[i];

                    for (var j = 0; j < RPGAgent.Party.PersistentEntities.Count; j++)
                    {
                        var record = RPGAgent.Party.PersistentEntities[j];

                        if (record.MapID == sceneBattle.Map.ID && actor.UniqueID == record.UniqueID)
                        {
                            RemoveActor(sceneBattle, actor);
                            i--;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first record with this ID and skips null entries; an unknown ID leaves
        /// the list unchanged.
        /// </summary>
        private void RemovePersistedEntity(Guid uniqueID)
        {
            for (var i = 0; i < RPGAgent.Party.PersistentEntities.Count; i++)
            {
                var entity = RPGAgent.Party.PersistentEntities[i];

                if (entity != null && entity.UniqueID == uniqueID)
                {
                    RPGAgent.Party.PersistentEntities.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing for a null actor or when the current scene does not render actors.
        /// </summary>
        private void RemoveTarget(IEntityActor actor)
        {
            if (actor != null && GameAgent.SceneEngine.Current is ISceneMapRendering sceneActor)
            {
                RemoveActor(sceneActor, actor);
            }
        }

        #endregion
    }
}

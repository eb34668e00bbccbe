/*
 * Creates an entity actor from a database definition, places it at a position given by values or
 * variables, and can record it as persistent and store its ID. Execute evaluates each
 * VariableOrValue against the parameter's local variables and the global ones, then looks up the
 * definition; if none is found, nothing happens. The actor is built only if a map scene exists,
 * and it is added to the scene only if the current scene renders actors. The record and the stored
 * ID are written either way, with a fresh Guid when no actor exists.
 */
using System;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using System.Text.Json.Serialization;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity
{
    [JsonTypeRegistry(typeof(EntitySpawnEntityCommand), typeof(Shared.Models.Scripts.Command))]
    public class EntitySpawnEntityCommand : EntityCommand, ISystemCommand
    {
        #region Fields

        /// <summary>
        /// Index into the database's entity list, given directly or read from a variable; defaults
        /// to 0.
        /// </summary>
        private VariableOrValue entityDefinitionID = (VariableOrValue)0;

        private bool persist = false;

        private bool storeID = false;

        private VariableOrValue x = (VariableOrValue)0;

        private VariableOrValue y = (VariableOrValue)0;

        private VariableOrValue z = (VariableOrValue)0;

        private int resultIndex;

        /// <summary>
        /// False by default, so StoreID writes to global variable index 0 unless changed.
        /// </summary>
        private bool resultIsLocal;

        #endregion

        #region Properties

        public VariableOrValue EntityDefinitionID { get => entityDefinitionID; set => UpdateProperty(ref entityDefinitionID, value); }

        public bool Persist { get => persist; set => UpdateProperty(ref persist, value); }

        public int ResultIndex { get => resultIndex; set => UpdateProperty(ref resultIndex, value); }

        public bool ResultIsGlobal { get => !ResultIsLocal; set => ResultIsLocal = !value; }

        /// <summary>
        /// Passes nameof(ResultIsGlobal) to UpdateProperty because that property is derived from
        /// this field and stores nothing of its own.
        /// </summary>
        public bool ResultIsLocal { get => resultIsLocal; set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsGlobal)); }

        public bool StoreID { get => storeID; set => UpdateProperty(ref storeID, value); }

        public VariableOrValue X { get => x; set => UpdateProperty(ref x, value); }

        public VariableOrValue Y { get => y; set => UpdateProperty(ref y, value); }

        public VariableOrValue Z { get => z; set => UpdateProperty(ref z, value); }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Spawn Entity";

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Spawn Entity";

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => EntitySpawnEntityCommandOrder;

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Entities";

        #endregion

        #region Methods

        public override void Execute(object parameter)
        {
            // Null when the parameter carries no local data; local lookups then receive null
            // variables.
            var data = parameter as ILocalDataSource;

            var id = EntityDefinitionID.EvaluateInteger(data?.Variables, GameAgent.GlobalData.Variables);
            var referenceData = RPGAgent.Database.Entities.GetValueAtIndexOrDefault(id);

            if (referenceData != null)
            {
                var position = new Vector3D(
                    X.EvaluateFloatingPoint(data?.Variables, GameAgent.GlobalData.Variables),
                    Y.EvaluateFloatingPoint(data?.Variables, GameAgent.GlobalData.Variables),
                    Z.EvaluateFloatingPoint(data?.Variables, GameAgent.GlobalData.Variables));

                var localActor = default(IEntityActor);

                // Find looks for any map scene, while the add below also needs the current scene
                // to render actors, so an actor can be built but not shown.
                if (GameAgent.SceneEngine.Find<ISceneMap>() is ISceneMap sceneMap)
                {
                    localActor = sceneMap.GenerateEntityActor(referenceData, sceneMap.Map);
                    // Scaling by (0, 1, 0) keeps only the generated Y, then translates by the
                    // requested position: generated (3, 2, 4) with position (10, 0, 5) gives (10,
                    // 2, 5).
                    localActor.VirtualPosition = localActor.VirtualPosition.Scale(0, 1, 0).Translate(position);

                    if (GameAgent.SceneEngine.Current is ISceneMapRendering sceneActor)
                    {
                        sceneActor.AddActor(localActor);
                    }
                }

                var uniqueID = localActor != null
                    ? localActor.UniqueID
                    : Guid.NewGuid();

                if (Persist)
                {
                    var (switches, variables) = referenceData.Locals.CreateInstance();

                    // The live actor shares the record's locals, so what it changes persists.
                    if (localActor != null)
                    {
                        localActor.Switches = switches;
                        localActor.Variables = variables;
                    }

                    // The record stores the party's current MapID and the requested position, not
                    // the actor's adjusted one.
                    RPGAgent.Party.PersistentEntities.Add(new PersistedEntity()
                    {
                        MapID = RPGAgent.Party.MapID,
                        Position = position,
                        ReferenceIndex = id,
                        Switches = switches,
                        UniqueID = uniqueID,
                        Variables = variables,
                    });
                }

                if (StoreID)
                {
                    // A null variable result is skipped by the ?. call; the ID is stored as its
                    // string form.
                    var variable = GetVariable(ResultIsLocal ? data?.Variables : GameAgent.GlobalData.Variables, ResultIndex);
                    variable?.Set(uniqueID.ToString());
                }
            }
        }

        #endregion
    }
}

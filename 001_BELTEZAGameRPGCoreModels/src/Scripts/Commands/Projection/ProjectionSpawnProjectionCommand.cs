using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Projections;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Projection
{
    [JsonTypeRegistry(typeof(ProjectionSpawnProjectionCommand), typeof(Command))]
    public class ProjectionSpawnProjectionCommand : ProjectionCommand, ISystemCommand
    {
        /// <summary>
        /// An index into the projection database, not a unique ID; 0 selects the first entry.
        /// </summary>
        private VariableOrValue projectionID = (VariableOrValue)0;
        /// <summary>
        /// The target projection ID
        /// </summary>
        public VariableOrValue ProjectionID
        {
            get { return projectionID; }
            set { UpdateProperty(ref projectionID, value, "ProjectionID"); }
        }

        private bool storeID = false;
        /// <summary>
        /// Gets or sets a value indicating whether the spawned projection's ID will be stored.
        /// </summary>
        /// <value>True if the ID should be stored; otherwise, false.</value>
        public bool StoreID
        {
            get { return storeID; }
            set { UpdateProperty(ref storeID, value, "StoreID"); }
        }

        /// <summary>
        /// Read against local variables when ResultIsLocal is true, otherwise against global ones.
        /// </summary>
        private int resultIndex;
        /// <summary>
        /// Gets or sets the index where the result of the operation will be stored.
        /// This index should match the storage location set by <see cref="ResultIsLocal" />: 
        /// when true, this index refers to a position in local storage; otherwise, it refers to global storage.
        /// </summary>
        /// <value>The index for storing the result.</value>
        public int ResultIndex
        {
            get { return resultIndex; }
            set { UpdateProperty(ref resultIndex, value, "ResultIndex"); }
        }

        private bool resultIsLocal;
        /// <summary>
        /// Indicates whether the result of the operation should be stored in local storage.
        /// When <c>true</c>, the result will be stored in local storage; otherwise, global storage.
        /// </summary>
        /// <value><c>true</c> for local storage, <c>false</c> for global storage.</value>
        public bool ResultIsLocal
        {
            get { return resultIsLocal; }
            // ResultIsGlobal is computed from this field, so its name is passed as well.
            set { UpdateProperty(ref resultIsLocal, value, "ResultIsLocal", nameof(ResultIsGlobal)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the operation's result should be stored globally.
        /// This is the inverse of <see cref="ResultIsLocal"/> and is excluded from JSON serialization.
        /// </summary>
        /// <value>True if the result should be stored globally; otherwise, false.</value>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool ResultIsGlobal
        {
            // Not stored or serialized; reads and writes always go through ResultIsLocal.
            get { return !ResultIsLocal; }
            set { ResultIsLocal = !value; }
        }

        private ActorReference target = new ActorReference();
        /// <summary>
        /// Gets or sets the actor the projection is spawned for.
        /// </summary>
        /// <value>The actor reference target.</value>
        public ActorReference Target
        {
            get { return target; }
            set { UpdateProperty(ref target, value, "Target"); }
        }

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Spawn Projection";

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Spawn Projection";

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ProjectionSpawnProjectionCommandOrder;

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            // Null when parameter is not an ILocalDataSource; evaluated once and used for both the
            // index and the result store.
            var variables = (parameter as ILocalDataSource)?.Variables;
            var projectionID = ProjectionID.EvaluateInteger(variables, GameAgent.GlobalData.Variables);
            // If no projection is found at this index, the command does nothing and no ID is
            // stored.
            var projection = RPGAgent.Database.Projections.GetValueAtIndexOrDefault(projectionID);
            if (projection != null)
            {
                var actor = Target.GetActor(parameter);
                var instance = projection.GetInstance(actor);
                GameAgent.SceneEngine.Current.Projections.Add(instance);
                // The ID is stored as Guid text, which Remove Projection parses back with
                // Guid.TryParse. Without an instance, a freshly generated Guid is used.
                var result = instance?.UniqueID ?? Guid.NewGuid();
                // When ResultIsLocal is true and there is no local source, null is passed as the
                // store; the ?. skips Set if GetVariable returns null.
                if (StoreID)
                    GetVariable(ResultIsLocal ? variables : GameAgent.GlobalData.Variables, ResultIndex)?.Set(result.ToString());
            }
        }
    }
}

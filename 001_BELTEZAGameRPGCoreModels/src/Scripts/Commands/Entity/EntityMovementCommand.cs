/*
 * Starts a movement sequence on an actor resolved from Target and can hold the script until that
 * sequence is no longer the actor's current one. Execute generates a movement instance from the
 * stored MovementCollection, assigns it to the actor and remembers both. Blocking compares the
 * actor's current movement with that remembered instance.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Movement;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity
{
    [JsonTypeRegistry(typeof(EntityMovementCommand), typeof(Command))]
    public class EntityMovementCommand : EntityCommand, ISystemCommand
    {
        #region Variables

            private bool isRequiringMovementToComplete = false;
            private MovementCollection movementCollection = new MovementCollection();
            private ActorReference target = new ActorReference();

        #endregion
        #region Properties

            public bool IsRequiringMovementToComplete { get => isRequiringMovementToComplete; set => UpdateProperty(ref isRequiringMovementToComplete, value); }
            public MovementCollection MovementCollection { get => movementCollection; set => UpdateProperty(ref movementCollection, value); }
            public ActorReference Target { get => target; set => UpdateProperty(ref target, value); }

            /// <summary>
            /// Blocks only while the actor still carries the instance this command assigned. Once
            /// the actor's MovementCollection is replaced by anything else, including null, the
            /// script may continue.
            /// </summary>
            public override bool Blocking
                => IsRequiringMovementToComplete &&
                    MovementCollectionInstance != null &&
                    ActorInstance?.MovementCollection == MovementCollectionInstance;

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string HelpTopic => "Commands/Move Entity";

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string Name => "Move Entity";

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override int SortOrder => EntityMovementCommandOrder;

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string SubCategory => "Entities";

            /// <summary>
            /// Set by Execute and read by Blocking to track the run in progress.
            /// </summary>
            private IActor? ActorInstance { get; set; }
            private MovementCollectionInstance? MovementCollectionInstance { get; set; }

        #endregion
        #region Functions

            public override void Execute(object? parameter)
            {
                // Cleared first so a failed lookup keeps Blocking false, even though
                // MovementCollectionInstance may still hold the value from an earlier run.
                ActorInstance = null;

                var actor = Target.GetActor(parameter);
                if (actor != null)
                {
                    ActorInstance = actor;
                    // The same generated instance goes to the actor and to
                    // MovementCollectionInstance, which lets Blocking recognize it later. A
                    // parameter that is not a local data source passes null to Generate.
                    ActorInstance.MovementCollection = MovementCollectionInstance = MovementCollection.Generate(actor, parameter as ILocalDataSource);
                }
            }

        #endregion
    }
}

/*
 * Turns an editable, observable list of movement step definitions into a runnable
 * MovementCollectionInstance for one actor. Generate looks up the map actor controller once. It
 * asks each definition, in list order, to build its own instance with that controller, the local
 * data source and the IgnoreInvalidMovement flag, then copies IsRecycling onto the result.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Movement
{
    public class MovementCollection : Observable
    {
        private BulkObservableCollection<MovementElement> elements = new();
        private bool ignoreInvalidMovement = false;
        private bool isRecycling = false;

        public BulkObservableCollection<MovementElement> Elements { get => elements; set => UpdateProperty(ref elements, value); }
        public bool IgnoreInvalidMovement { get => ignoreInvalidMovement; set => UpdateProperty(ref ignoreInvalidMovement, value); }
        public bool IsRecycling { get => isRecycling; set => UpdateProperty(ref isRecycling, value); }

        public MovementCollectionInstance Generate(IActor actor, ILocalDataSource localDataSource)
        {
            // Resolved once per Generate call, so every element instance built in this pass shares
            // the same controller.
            IMapActorController actorController = GameAgent.Composer.GetSingleton<IMapActorController>();
            List<MovementElementInstance> instances = new();

            foreach (MovementElement element in Elements)
            {
                // Instances are added in the same order as Elements, and that order is the order
                // they later run in.
                instances.Add(element.Generate(actor, actorController, localDataSource, IgnoreInvalidMovement));
            }

            return new MovementCollectionInstance(actor) { Elements = instances, IsRecycling = IsRecycling };
        }
    }
}

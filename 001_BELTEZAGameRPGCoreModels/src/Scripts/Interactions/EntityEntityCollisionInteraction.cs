using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Interactions
{

    /// <summary>
    /// An interaction that executes when an entity actor
    /// touches another entity actor.
    /// </summary>
    [JsonTypeRegistry(typeof(EntityEntityCollisionInteraction), typeof(Interaction))]
    public class EntityEntityCollisionInteraction : Interaction
    {
        #region Properties

        /// <summary>
        /// The name of this interaction.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Entity and Entity Touch";

        /// <summary>
        /// The order in which this interaction exists in the interaction list.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => 3;

        #endregion

        #region Methods

        /// <summary>
        /// Evaluates the interaction and determines whether or not it should run.
        /// </summary>
        public override bool Evaluate(bool isExecuting, params object[] parameters)
        {
            // The first parameter is the entity under test; anything else or no parameters gives
            // false.
            var entity = parameters.Length > 0 ? parameters[0] as IEntityActor : null;
            if (entity != null)
            {
                // Entities with no collision entry this frame touch nothing.
                if (GameAgent.Physics.Collisions.ContainsKey(entity))
                {
                    for (int i = 0; i < GameAgent.Physics.Collisions[entity].Count; i++)
                    {
                        // Touching itself or a non-entity does not count; any other entity actor
                        // in the list makes the interaction run.
                        if (GameAgent.Physics.Collisions[entity][i] is IEntityActor && GameAgent.Physics.Collisions[entity][i] != entity)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion
    }
}

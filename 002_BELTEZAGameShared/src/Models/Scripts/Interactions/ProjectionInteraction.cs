using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Interactions
{
    /// <summary>
    /// An interaction that runs when a projection of the current scene touches the physics
    /// object under test. Objects whose scripts hold it are made projection collidable.
    /// </summary>
    [JsonTypeRegistry(typeof(ProjectionInteraction), typeof(Interaction))]
    public class ProjectionInteraction : Interaction
    {
        #region Properties

        /// <summary>
        /// Gets the name of the interaction.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Projection Touch";

        /// <summary>
        /// Gets the order in which this interaction is listed.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => 4;

        #endregion

        #region Methods

        /// <summary>
        /// True when the first parameter is a physics object that an element of one of the
        /// current scene's projections handles; anything else, or no parameters, gives false.
        /// </summary>
        public override bool Evaluate(bool isExecuting, params object[] parameters)
        {
            var physicsObject = parameters.Length > 0 ? parameters[0] as IPhysicsObject : null;
            var projections = GameAgent.SceneEngine?.Current?.Projections;
            if (physicsObject != null && projections != null)
            {
                for (int i = 0; i < projections.Count; i++)
                {
                    var elements = projections[i].Elements;
                    for (int j = 0; j < elements.Count; j++)
                    {
                        if (elements[j].TryHandle(physicsObject))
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

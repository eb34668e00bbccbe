using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Scene
    /// </summary>
    public enum SceneProperty
    {
        /// <summary>
        /// The unique ID of a physics object by index [0, PHYSICSOBJECTCOUNT)
        /// </summary>
        [Description("Physics Objects - Unique ID at Index")]
        PhysicsObjectsUniqueIDAtIndex,
        /// <summary>
        /// The physics object count
        /// </summary>
        [Description("Physics Objects - Count")]
        PhysicsObjectsCount,
        /// <summary>
        /// The unique ID of an actor by index [0, ACTORCOUNT)
        /// </summary>
        [Description("Actors - Unique ID at Index")]
        ActorsUniqueIDAtIndex,
        /// <summary>
        /// The actors count
        /// </summary>
        [Description("Actors - Count")]
        ActorsCount,
        /// <summary>
        /// The unique ID of a doodad by index [0, DOODADCOUNT)
        /// </summary>
        [Description("Doodads - Unique ID at Index")]
        DoodadsUniqueIDAtIndex,
        /// <summary>
        /// The doodads count
        /// </summary>
        [Description("Doodads - Count")]
        DoodadsCount,
        /// <summary>
        /// The unique ID of an entity by index [0, ENTITYCOUNT)
        /// </summary>
        [Description("Entities - Unique ID at Index")]
        EntitiesUniqueIDAtIndex,
        /// <summary>
        /// The entities count
        /// </summary>
        [Description("Entities - Count")]
        EntitiesCount,
    }
}

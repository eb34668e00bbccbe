using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Agents.Maps;

/// <summary>
/// Describes an agent to build colliders from lower level actors and doodads.
/// </summary>
public interface IColliderBuilder : ICoreInterface
{
    /// <summary>
    /// Generates a basic collider based on current state.
    /// </summary>
    /// <returns>The resulting collider.</returns>
    Collider Generate();

    /// <summary>
    /// Generates an actor collider.
    /// </summary>
    /// <param name="actor">The actor.</param>
    /// <returns>The resulting collider.</returns>
    Collider Generate(IActor actor);

    /// <summary>
    /// Generates a doodad instance collider.
    /// </summary>
    /// <param name="doodad">The doodad instance.</param>
    /// <returns>The resulting collider.</returns>
    Collider Generate(IDoodadInstance doodad);

    /// <summary>
    /// Generates an entity collider.
    /// </summary>
    /// <param name="entityActor">The entity.</param>
    /// <returns>The resulting collider.</returns>
    Collider Generate(IEntityActor entityActor);

    /// <summary>
    /// Generates a vehicle collider.
    /// </summary>
    /// <param name="vehicleActor">The vehicle.</param>
    /// <returns>The resulting collider.</returns>
    Collider Generate(IVehicleActor vehicleActor);
}

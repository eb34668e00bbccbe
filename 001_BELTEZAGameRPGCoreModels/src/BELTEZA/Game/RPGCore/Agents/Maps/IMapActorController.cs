using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Agents.Maps;

/// <summary>
/// Describes an agent capable of controlling how actors move within a map.
/// </summary>
public interface IMapActorController : ICoreInterface
{
    /// <summary>
    /// Calculates the movement from input.
    /// </summary>
    /// <returns>The movement for the hero to be projected.</returns>
    Vector3D CalculateMovementFromInput();

    /// <summary>
    /// Gets the direction of the actor.
    /// </summary>
    /// <param name="movement">The movement intent.</param>
    /// <returns>The cardinal direction.</returns>
    CardinalDirection GetDirection(Vector3D movement);

    /// <summary>
    /// Gets the projected movement between two points in three dimensional space.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="movement">The movement intent.</param>
    /// <param name="threshold">How near the position needs to be to target for early finish.</param>
    /// <returns>The resulting position.</returns>
    Vector3D GetMovementRay(IActor actor, Vector3D movement, float threshold);

    /// <summary>
    /// Move to position.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="projectedMovement">The projected movement intent.</param>
    /// <returns><c>true</c> on success; otherwise, false.</returns>
    bool MoveActor(IActor actor, Vector3D projectedMovement);

    /// <summary>
    /// Performs path finding logic.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="position">The position to path towards.</param>
    void PathFind(IActor actor, Vector3D position);

    /// <summary>
    /// Resolves entity movement.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="interval">The interval.</param>
    /// <param name="total">The total time.</param>
    void ResolveMovementForEntity(
        IEntityActor entity,
        TimeSpan interval,
        TimeSpan total);

    /// <summary>
    /// Resolves hero movement.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="interval">The interval.</param>
    void ResolveMovementForHero(
        IActor actor,
        TimeSpan interval);

    /// <summary>
    /// Sets up the actor controller.
    /// </summary>
    /// <param name="map">The map.</param>
    /// <param name="actors">The actor.</param>
    void Setup(Map map, List<IActor> actors);

    /// <summary>
    /// Updates the controller.
    /// </summary>
    /// <param name="interval">The interval.</param>
    /// <param name="total">The total time.</param>
    void Update(TimeSpan interval, TimeSpan total);

}

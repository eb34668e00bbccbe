using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Database.System.Scenes;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Agents.Maps;

/// <summary>
/// Moves the actors of a map: tile steps that start only when the way is free, movement from
/// input for the party leader, followers catching up, and entities walking their routes.
/// </summary>
/// <remarks>
/// A step sets the actor's <see cref="IActor.MovementTracker"/> destination and its intended
/// movement; the physics agent then moves the actor and <c>Actor.OnPhysicsResolved</c> ends the
/// step on arrival. Directions follow <see cref="MathAgent.ConvertDirectionToVector3D"/>: North
/// is negative Z, East positive X. A tile's cell is the position rounded to whole tiles.
/// The map scene calls, every frame: <see cref="Update"/> once, <see cref="ResolveMovementForHero"/>
/// for the actor the player drives (the lead hero, or the party's vehicle) and for each follower,
/// and <see cref="ResolveMovementForEntity"/> for each entity.
/// </remarks>
public class MapActorController : IMapActorController
{
    #region Fields

    private List<IActor> actors = new List<IActor>();

    private Map map;

    /// <summary>
    /// The script whose movement path each entity last started.
    /// </summary>
    private readonly Dictionary<IEntityActor, EntityScript> pathScripts = new Dictionary<IEntityActor, EntityScript>();

    #endregion

    #region Properties

    /// <summary>
    /// Gets whether this object is sealed: never.
    /// </summary>
    public bool IsSealed => false;

    /// <summary>
    /// Gets the map scene settings of the database, when one is loaded.
    /// </summary>
    private static SceneMapDatabase Settings => RPGAgent.Database?.System?.SceneMap;

    #endregion

    #region Methods

    /// <summary>
    /// Reads up, down, left and right: one tile step (diagonal when two are held, unless the
    /// settings prevent diagonal movement) for tile-based movement, or a direction of length 1 for
    /// pixel-based movement. Nothing while input is blocked.
    /// </summary>
    /// <returns>The movement for the hero to be projected.</returns>
    public Vector3D CalculateMovementFromInput()
    {
        if (GameAgent.IsInputBlocked)
        {
            return Vector3D.Zero;
        }

        float x = (GameAgent.Input.IsInputtingRight ? 1f : 0f) - (GameAgent.Input.IsInputtingLeft ? 1f : 0f);
        float z = (GameAgent.Input.IsInputtingDown ? 1f : 0f) - (GameAgent.Input.IsInputtingUp ? 1f : 0f);
        if (x != 0f && z != 0f && Settings?.PreventDiagonalMovement == true)
        {
            if (Settings.PreferHorizontalDirectionResolution)
            {
                z = 0f;
            }
            else
            {
                x = 0f;
            }
        }

        Vector3D movement = new Vector3D(x, 0f, z);
        return Settings?.IsTileBasedMovement == true ? movement : Normalize(movement);
    }

    /// <summary>
    /// Gets the direction a movement faces, from its X and Z.
    /// </summary>
    /// <param name="movement">The movement intent.</param>
    /// <returns>The cardinal direction.</returns>
    public CardinalDirection GetDirection(Vector3D movement) => MathAgent.ConvertRadiansToDirection(MathF.Atan2(-movement.Z, movement.X));

    /// <summary>
    /// Walks along <paramref name="movement"/> a tile at a time while the way is free.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="movement">The movement intent.</param>
    /// <param name="threshold">How near the position needs to be to target for early finish.</param>
    /// <returns>The farthest free position; the target itself when that is within the threshold.</returns>
    public Vector3D GetMovementRay(IActor actor, Vector3D movement, float threshold)
    {
        Vector3D origin = actor.VirtualPosition;
        Vector3D target = origin.Translate(movement);
        Vector3D position = origin;
        int steps = (int)MathF.Ceiling(MathF.Max(MathF.Abs(movement.X), MathF.Max(MathF.Abs(movement.Y), MathF.Abs(movement.Z))));
        for (int i = 1; i <= steps; i++)
        {
            Vector3D offset = movement.Scale((float)i / steps);
            if (!IsFree(actor, offset, offset))
            {
                break;
            }

            position = origin.Translate(offset);
        }

        Vector3D rest = target.Subtract(position);
        return MathF.Sqrt((rest.X * rest.X) + (rest.Y * rest.Y) + (rest.Z * rest.Z)) <= threshold ? target : position;
    }

    /// <summary>
    /// Starts a step of <paramref name="projectedMovement"/> (in tiles) when the actor is not
    /// already stepping and the way is free: inside the map (unless it wraps), onto tiles the actor
    /// can enter (collision types, tile tags, heights) and where no other solid object stands or
    /// is heading. The step's intended movement is the projected movement scaled so that its
    /// largest axis is 1, and the actor starts with that velocity; it turns to the step unless its
    /// entity script fixes its direction.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="projectedMovement">The projected movement intent.</param>
    /// <returns><c>true</c> when the step started; otherwise, <c>false</c>.</returns>
    public bool MoveActor(IActor actor, Vector3D projectedMovement)
    {
        if (actor.MovementTracker.IsMoving || projectedMovement.Equals(Vector3D.Zero) || !IsFree(actor, projectedMovement, projectedMovement))
        {
            return false;
        }

        Vector3D destination = actor.VirtualPosition.Translate(projectedMovement);
        if (!actor.IgnoresCollision && actors.Any(other => other != actor && !other.IgnoresCollision && !other.IsIgnored
            && other.MovementTracker.Destination is Vector3D heading && Cell(heading.X) == Cell(destination.X) && Cell(heading.Z) == Cell(destination.Z)))
        {
            return false;
        }

        actor.MovementTracker.SetTarget(destination);
        float largest = MathF.Max(MathF.Abs(projectedMovement.X), MathF.Max(MathF.Abs(projectedMovement.Y), MathF.Abs(projectedMovement.Z)));
        actor.IntendedMovement = projectedMovement.Scale(1f / largest);
        actor.Velocity = actor.IntendedMovement.Scale(actor.Speed);
        if ((projectedMovement.X != 0f || projectedMovement.Z != 0f) && (actor as IEntityActor)?.EntityScriptHandler?.EntityScript?.FixDirection != true)
        {
            actor.Direction = GetDirection(projectedMovement);
        }

        return true;
    }

    /// <summary>
    /// Does nothing: no path finder is part of the engine.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="position">The position to path towards.</param>
    public void PathFind(IActor actor, Vector3D position)
    {
    }

    /// <summary>
    /// Moves an entity for one frame: its current route (held while the tracker cools down; a
    /// route its script paused as an interaction that suspends movement began waits, and no other
    /// movement starts, until that script ends), else its script's movement path (restarted when
    /// the script changes or the path recycles), else a random step.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="interval">The interval.</param>
    /// <param name="total">The total time.</param>
    public void ResolveMovementForEntity(IEntityActor entity, TimeSpan interval, TimeSpan total)
    {
        EntityScript script = entity.EntityScriptHandler?.EntityScript;
        if (script?.SuspendMovementOnInteraction == true && entity.EntityScriptHandler.IsRunning && entity.MovementCollection?.IsPaused != false)
        {
            entity.IntendedMovement = Vector3D.Zero;
            return;
        }

        if (entity.MovementCollection == null && script?.MovementType == EntityMovementType.Path && script.MovementPath?.Elements.Count > 0
            && (pathScripts.GetValueOrDefault(entity) != script || script.MovementPath.IsRecycling))
        {
            pathScripts[entity] = script;
            entity.MovementCollection = script.MovementPath.Generate(entity, entity);
        }

        if (!UpdateRoute(entity, interval, total) && script?.MovementType == EntityMovementType.Random
            && !entity.MovementTracker.IsMoving && !entity.MovementTracker.IsCoolingDown)
        {
            MoveActor(entity, MathAgent.ConvertDirectionToVector3D((CardinalDirection)MathAgent.RandomInteger(0, 7)));
        }
    }

    /// <summary>
    /// Moves a hero or the party's vehicle for one frame: its current route if it has one; else,
    /// when it follows another actor, toward that actor (teleporting when too far behind); else
    /// from input, a tile step at a time or freely as the map settings say. A step refused by the
    /// controller still turns the actor; a step the physics agent stopped (no velocity left) ends.
    /// </summary>
    /// <param name="actor">The actor moving.</param>
    /// <param name="interval">The interval.</param>
    public void ResolveMovementForHero(IActor actor, TimeSpan interval)
    {
        if (actor.MovementTracker.IsMoving && actor.Velocity.Equals(Vector3D.Zero))
        {
            actor.MovementTracker.Reset();
            actor.IntendedMovement = Vector3D.Zero;
        }

        if (UpdateRoute(actor, interval, TimeSpan.Zero))
        {
            return;
        }

        bool isTileBased = Settings?.IsTileBasedMovement ?? true;
        if (actor.Following != null)
        {
            Follow(actor, isTileBased);
            return;
        }

        Vector3D movement = CalculateMovementFromInput();
        if (isTileBased)
        {
            if (!actor.MovementTracker.IsMoving && !movement.Equals(Vector3D.Zero) && !MoveActor(actor, movement))
            {
                actor.Direction = GetDirection(movement);
            }

            return;
        }

        // Free movement: the way is checked a frame ahead, with the actor's leading edge for
        // tiles; a blocked diagonal slides along whichever axis is free.
        actor.IntendedMovement = Vector3D.Zero;
        if (!movement.Equals(Vector3D.Zero))
        {
            actor.Direction = GetDirection(movement);
            foreach (Vector3D option in new[] { movement, new Vector3D(movement.X, 0f, 0f), new Vector3D(0f, 0f, movement.Z) })
            {
                Vector3D offset = option.Scale(actor.Speed).Scale((float)interval.TotalSeconds);
                if (!option.Equals(Vector3D.Zero) && IsFree(actor, offset, offset.Translate(option.Scale(actor.BoundingBox.Width / 2f))))
                {
                    actor.IntendedMovement = option;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sets up the controller for a map.
    /// </summary>
    /// <param name="map">The map.</param>
    /// <param name="actors">The actors of the map; the list is kept, so actors added to it later count too.</param>
    public void Setup(Map map, List<IActor> actors)
    {
        this.map = map;
        this.actors = actors ?? new List<IActor>();
        pathScripts.Clear();
    }

    /// <summary>
    /// Counts down the movement cooldowns of the actors.
    /// </summary>
    /// <param name="interval">The interval.</param>
    /// <param name="total">The total time.</param>
    public void Update(TimeSpan interval, TimeSpan total)
    {
        for (int i = 0; i < actors.Count; i++)
        {
            actors[i].MovementTracker.Update(interval, total);
        }
    }

    /// <summary>
    /// Gets the tile cell of a coordinate.
    /// </summary>
    private static int Cell(float coordinate) => (int)MathF.Floor(coordinate + 0.5f);

    /// <summary>
    /// Scales a movement to length 1; zero stays zero.
    /// </summary>
    private static Vector3D Normalize(Vector3D movement)
    {
        float length = MathF.Sqrt((movement.X * movement.X) + (movement.Y * movement.Y) + (movement.Z * movement.Z));
        return length == 0f ? movement : movement.Scale(1f / length);
    }

    /// <summary>
    /// Whether a tile blocks the actor: a component with collision type -1, or with a tile tag the
    /// actor cannot pass; in strict collision mode one such component blocks, otherwise all must.
    /// </summary>
    private static bool IsBlocking(IActor actor, Tileset tileset, Tile tile)
    {
        int components = 0;
        int blocking = 0;
        foreach ((int source, Point2D cell) in new[] { (tile.NorthwestSource, tile.Northwest), (tile.NortheastSource, tile.Northeast), (tile.SouthwestSource, tile.Southwest), (tile.SoutheastSource, tile.Southeast) })
        {
            if (source < 0)
            {
                continue;
            }

            int type = 0;
            if (tileset != null && source < tileset.AllSlots.Count)
            {
                tileset.AllSlots[source].CollisionTypes.TryGetValue(cell, out type);
            }

            components++;
            blocking += type == -1 || (type > 0 && !actor.CanPassTileTag(type)) ? 1 : 0;
        }

        return Settings?.IsCollisionModeStrict != false ? blocking > 0 : blocking > 0 && blocking == components;
    }

    /// <summary>
    /// Follows <see cref="IActor.Following"/>: stepping toward it while farther than the
    /// caterpillar's minimum distance, teleporting beside it when beyond the maximum, and becoming
    /// tangible again (unless members are intangible) once caught up after a teleport.
    /// </summary>
    private void Follow(IActor actor, bool isTileBased)
    {
        IActor leader = actor.Following;
        Vector3D gap = leader.VirtualPosition.Subtract(actor.VirtualPosition);
        float distance = MathF.Max(MathF.Abs(gap.X), MathF.Abs(gap.Z));
        if (distance > (Settings?.CaterpillarMaximumDistance ?? 20f))
        {
            actor.Teleport(leader.VirtualPosition.Translate(0f, -leader.BoundingBox.Height / 2f, 0f));
        }
        else if (distance <= (Settings?.CaterpillarMinimumDistance ?? 1f))
        {
            if (actor.IsFollowingTeleport)
            {
                actor.IsFollowingTeleport = false;
                actor.IgnoresCollision = Settings?.AreCaterpillarMembersIntangible ?? true;
            }

            if (!isTileBased)
            {
                actor.IntendedMovement = Vector3D.Zero;
            }
        }
        else
        {
            Vector3D step = new Vector3D(MathF.Sign(gap.X), 0f, MathF.Sign(gap.Z));
            if (!isTileBased)
            {
                actor.IntendedMovement = Normalize(step);
                actor.Direction = GetDirection(step);
            }
            else if (!actor.MovementTracker.IsMoving)
            {
                MoveActor(actor, step);
            }
        }
    }

    /// <summary>
    /// Whether the actor may move by <paramref name="offset"/>, with its tile taken
    /// <paramref name="reach"/> away: within the map where it does not wrap, onto a passable tile
    /// no more than a climb above or (when it must not fall) below its own, and into no solid
    /// object's box it is not already in. Actors ignoring collision check only the bounds; clipping
    /// actors and actors ignoring obstacles skip the tiles; flying ones skip heights.
    /// </summary>
    private bool IsFree(IActor actor, Vector3D offset, Vector3D reach)
    {
        Map map = actor.Map ?? this.map;
        Vector3D target = actor.VirtualPosition.Translate(reach);
        if (map != null && ((!map.WrapHorizontal && (target.X < 0f || target.X > map.Width - 1)) || (!map.WrapVertical && (target.Z < 0f || target.Z > map.Height - 1))))
        {
            return false;
        }

        if (actor.IgnoresCollision)
        {
            return true;
        }

        if (map != null && !actor.IsClipping && !actor.IgnoresObstacles && !IsTilePassable(actor, map, Cell(actor.VirtualPosition.X), Cell(actor.VirtualPosition.Z), Cell(target.X), Cell(target.Z)))
        {
            return false;
        }

        IReadOnlyList<IPhysicsObject> touching = GameAgent.Physics.GetAreaObjects(actor.BoundingBox);
        return !GameAgent.Physics.GetAreaObjects(actor.BoundingBox.Translate(offset))
            .Any(other => other != actor && !other.IgnoresCollision && !other.IsIgnored && !touching.Contains(other));
    }

    /// <summary>
    /// Whether the actor can go from one tile column to another. A column's height is its highest
    /// tile; a column without tiles is a hole, unless the map has no tile cells at all.
    /// </summary>
    private static bool IsTilePassable(IActor actor, Map map, int fromX, int fromZ, int toX, int toZ)
    {
        List<MapLayer> layers = map.Layers;
        if (!layers.Any(layer => layer.Height > 0))
        {
            return true;
        }

        Tileset tileset = RPGAgent.Database?.Tilesets.GetValueAtIndexOrDefault(map.TilesetIndex);
        float? fromHeight = null;
        float? toHeight = null;
        bool isSlope = false;
        foreach (MapLayer layer in layers)
        {
            Tile from = layer.GetWrapped(fromX, fromZ);
            if (from != null && !from.IsEmpty)
            {
                fromHeight = MathF.Max(fromHeight ?? float.MinValue, from.CalculateHeight(tileset, layer.BaseHeight));
                isSlope |= from.Shape >= (int)TileShape.NorthwestRamp;
            }

            Tile to = layer.GetWrapped(toX, toZ);
            if (to != null && !to.IsEmpty)
            {
                if (IsBlocking(actor, tileset, to))
                {
                    return false;
                }

                toHeight = MathF.Max(toHeight ?? float.MinValue, to.CalculateHeight(tileset, layer.BaseHeight));
                isSlope |= to.Shape >= (int)TileShape.NorthwestRamp;
            }
        }

        if (toHeight == null)
        {
            return false;
        }

        if (fromHeight == null || actor.IgnoresGravity)
        {
            return true;
        }

        float rise = toHeight.Value - fromHeight.Value;
        float climb = isSlope ? 1f : actor.SlopeClimbDistance;
        return rise <= climb && (rise >= -climb || !actor.PreventFalling);
    }

    /// <summary>
    /// Runs the actor's route, unless its tracker is cooling down, and drops it once finished.
    /// </summary>
    /// <returns>Whether the actor had a route.</returns>
    private static bool UpdateRoute(IActor actor, TimeSpan interval, TimeSpan total)
    {
        if (actor.MovementCollection == null)
        {
            return false;
        }

        if (!actor.MovementTracker.IsCoolingDown)
        {
            actor.MovementCollection.Update(interval, total);
        }

        if (actor.MovementCollection.IsFinished)
        {
            actor.MovementCollection.Dispose();
            actor.MovementCollection = null;
        }

        return true;
    }

    #endregion
}

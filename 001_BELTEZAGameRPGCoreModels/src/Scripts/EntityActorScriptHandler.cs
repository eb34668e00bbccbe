/*
 * Drives an entity actor from its entity's list of scripts. On each update with no script running,
 * it picks the first script whose conditions and interactions both hold, or else the first whose
 * conditions hold. If that pick changed, it copies the script's model, light, physics, rotation
 * and collider settings onto the actor and rebuilds the script's tagged annotations. Execute
 * starts the chosen script's commands, optionally pausing movement and turning toward the party
 * leader. OnScriptCompleted undoes the pause afterward. The constructor marks the actor as
 * projection-collidable when any script has a projection interaction.
 */
using System;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Annotations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;

namespace BELTEZA.Game.RPGCore.Models.Scripts;

public class EntityActorScriptHandler : ScriptHandler<EntityActor>
{
    /// <summary>
    /// Marks annotations that came from a script, so a script change removes only those and leaves
    /// other annotations on the actor.
    /// </summary>
    public const string EntityScriptAnnotationTag = "ESP";

    public Entity? Entity => Source as Entity;

    public EntityScript? EntityScript => CurrentScript as EntityScript;

    protected IColliderBuilder ColliderBuilder { get; private set; }

    public EntityActorScriptHandler(EntityActor entityActor, Entity entity) : base(entityActor, entity)
    {
        ColliderBuilder = GameAgent.Composer.GetSingleton<IColliderBuilder>()!;
        // Every script is scanned; the break only leaves the inner loop, so the flag is set as
        // soon as any script holds a ProjectionInteraction.
        for (int i = 0; i < entity.Scripts.Length; i++)
        {
            Script script = entity.Scripts[i];
            for (int j = 0; j < entity.Scripts[i].Interactions.Count; j++)
            {
                if (script.Interactions[j] is ProjectionInteraction)
                {
                    entityActor.IsProjectionCollidable = true;
                    break;
                }
            }
        }
    }

    public virtual void Execute()
    {
        // A second trigger while a script runs is ignored rather than restarting it.
        if (IsRunning is true)
        {
            return;
        }

        // The movement the entity has as the interaction begins waits until its script ends.
        if (EntityScript?.SuspendMovementOnInteraction is true && Instance!.MovementCollection is not null)
        {
            Instance.MovementCollection.IsPaused = true;
        }

        // The entity turns toward the party's leader as the interaction begins.
        if (EntityScript?.FacePlayerOnInteraction is true && RPGAgent.Party.ActiveMembers.FirstOrDefault() is IHero player)
        {
            Vector3D toPlayer = player.Position.Subtract(Instance!.Position);
            // The angle is taken from the X and Z offset to the leader, with Z negated, and mapped
            // to a facing direction.
            Instance.Direction = MathAgent.ConvertRadiansToDirection(MathF.Atan2(-toPlayer.Z, toPlayer.X));
        }

        // The first two commands fill the current and next slots; a script with no commands leaves
        // both null.
        CurrentCommand = CurrentScript!.Commands.Count > 0 ? CurrentScript.Commands[0] : null;
        NextCommand = CurrentScript.Commands.Count > 1 ? CurrentScript.Commands[1] : null;
        // A script whose first command is a break or an exit runs nothing: a container command is
        // reset, and both slots are cleared.
        if ((CurrentCommand?.IsBreakCommand ?? false) || (CurrentCommand?.IsExitScriptCommand ?? false))
        {
            (CurrentCommand as IContainerCommand)?.Reset();
            CurrentCommand = null;
            NextCommand = null;
        }

        CurrentCommand?.Execute(Instance);
        // A zero-time Update lets the base handler and the script selection below run at once
        // instead of waiting for the next tick.
        Update(TimeSpan.Zero, TimeSpan.Zero);
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        base.Update(interval, total);
        if (IsRunning is not true)
        {
            // Scripts are scanned in order. The first that meets both its conditions and its
            // interactions wins at once; otherwise the first that meets only its conditions is
            // kept as the fallback. For scripts A (conditions only) then B (both), B wins. If no
            // script meets its conditions, the choice is null.
            EntityScript? bestMatch = null, fallback = null;
            for (int i = 0; i < Entity!.Scripts!.Length; i++)
            {
                if (!Entity.Scripts[i].AreConditionsMet(Instance!))
                {
                    continue;
                }

                if (Entity.Scripts[i].AreInteractionsMet(Instance!, false))
                {
                    bestMatch = Entity.Scripts[i] as EntityScript;
                    break;
                }

                fallback ??= Entity.Scripts[i] as EntityScript;
            }

            if (bestMatch is null && fallback is not null)
            {
                bestMatch = fallback;
            }

            // Actor settings are only rewritten when the choice differs from the current script,
            // so frames with an unchanged choice leave the actor as it is.
            if (CurrentScript != bestMatch)
            {
                Script? previousScript = CurrentScript;
                CurrentScript = bestMatch;
                // With no script chosen, the actor is reset to a neutral state: no model or light,
                // unit size, zero rotation and velocity, and an empty collider.
                if (CurrentScript is null)
                {
                    Instance!.CharacterModel = null;
                    Instance.Light = null;
                    Instance.MovementTracker.Reset();
                    Instance.Rotation = Vector3D.Zero;
                    Instance.Size = Vector3D.One;
                    Instance.Velocity = Vector3D.Zero;
                    Instance.UnitCollider = Collider.Empty;
                }
                else
                {
                    // When switching away from another script, the old collider is emptied first;
                    // a new one is generated at the end of this block.
                    if (previousScript is not null)
                    {
                        Instance!.UnitCollider = Collider.Empty;
                    }

                    Instance!.CharacterModel = EntityScript!.CharacterModel;
                    // Cycling scripts take their own recycle flag, while non-cycling scripts
                    // always recycle the sprite pattern.
                    if (EntityScript.CycleAnimation is true)
                    {
                        Instance.SpritePattern.IsRecycling = EntityScript.RecycleAnimation;
                    }
                    else
                    {
                        Instance.SpritePattern.IsRecycling = true;
                    }

                    Instance.Light = EntityScript.Light;
                    Instance.MovementTracker.Delay = TimeSpan.FromMilliseconds(EntityScript.Delay);
                    Instance.IgnoresCollision = EntityScript.IgnoresCollision;
                    Instance.IgnoresGravity = EntityScript.IgnoresGravity;
                    Instance.IsAnimating = EntityScript.CycleAnimation;
                    Instance.IsClipping = EntityScript.IsClipping;
                    Instance.IsRegisteringIgnoredCollisions = EntityScript.IsRegisteringIgnoredCollisions;
                    Instance.IsStatic = !EntityScript.IsPushable;
                    Instance.PreventCollision = EntityScript.PreventCollision;
                    // Size, rotation and the other settings are applied before
                    // ColliderBuilder.Generate receives the actor; size falls back to one when
                    // there is no model.
                    Instance.Size = Instance.CharacterModel?.Scale ?? Vector3D.One;
                    // Script rotation is held per axis in degrees and stored on the actor in
                    // radians.
                    Instance.Rotation = new Vector3D(
                        MathAgent.ConvertDegreesToRadians(EntityScript.Rotation.X, true),
                        MathAgent.ConvertDegreesToRadians(EntityScript.Rotation.Y, true),
                        MathAgent.ConvertDegreesToRadians(EntityScript.Rotation.Z, true)
                        );
                    // The script's single speed value is applied equally to all three axes.
                    Instance.Speed = new Vector3D(EntityScript.Speed, EntityScript.Speed, EntityScript.Speed);
                    Instance.SpriteShape = (SpriteShape)EntityScript.SpriteShape;
                    Instance.UnitCollider = ColliderBuilder.Generate(Instance);
                    // Facing is only overwritten when the script asks for it; otherwise the actor
                    // keeps its current direction.
                    if (EntityScript.IsDirectionUpdated is true)
                    {
                        Instance.Direction = EntityScript.Direction;
                    }
                }

                // Annotations are rebuilt on every change of choice, including a change to no
                // script.
                UpdateAnnotations();
            }
        }
    }

    /// <summary>
    /// Resumes movement paused by Execute. If the tracker has a destination, the intended movement
    /// is recomputed as the offset from the current position, passed through LimitTo(1, 1, 1) and
    /// Ceiling. The facing follows that movement unless FixDirection is set.
    /// </summary>
    protected override void OnScriptCompleted()
    {
        base.OnScriptCompleted();
        if (EntityScript?.SuspendMovementOnInteraction ?? false)
        {
            if ((Instance?.MovementCollection?.IsPaused ?? false) is true)
            {
                Instance!.MovementCollection!.IsPaused = false;
            }

            if (Instance!.MovementTracker.Destination is not null)
            {
                Instance.IntendedMovement = Instance.MovementTracker.Destination.Value.Subtract(Instance.Position).LimitTo(1, 1, 1).Ceiling();
                if (EntityScript?.FixDirection != true)
                {
                    Instance.Direction = MathAgent.ConvertRadiansToDirection(MathF.Atan2(-Instance.IntendedMovement.Z, Instance.IntendedMovement.X));
                }
            }
        }
    }

    /// <summary>
    /// With a script, only the tagged annotations are disposed and removed; the index steps back
    /// after RemoveAt so the element shifted into that place is checked too. The script's
    /// annotations are then instantiated with the tag. With no script, every annotation is disposed
    /// and cleared, tagged or not.
    /// </summary>
    private void UpdateAnnotations()
    {
        if (EntityScript is not null)
        {
            for (int i = 0; i < Instance!.Annotations.Count; i++)
            {
                if (Instance.Annotations[i].Tag == EntityScriptAnnotationTag)
                {
                    Instance.Annotations[i].Dispose();
                    Instance.Annotations.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < EntityScript.Annotations.Count; i++)
            {
                AnnotationInstance annotation = EntityScript.Annotations[i].GetInstance(Instance);
                annotation.Tag = EntityScriptAnnotationTag;
                Instance.Annotations.Add(annotation);
            }
        }
        else
        {
            foreach (AnnotationInstance annotation in Instance!.Annotations)
            {
                annotation.Dispose();
            }

            Instance.Annotations.Clear();
        }
    }
}

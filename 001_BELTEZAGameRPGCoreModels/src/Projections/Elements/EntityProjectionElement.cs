/*
 * Defines a projection element that spawns an entity actor, plus the runtime instance that runs
 * it. On its first Update with no actor, the instance looks up the entity definition by index in
 * the database. It places the actor at the projection's cached position, shifted by the rotated
 * scale offset and the translation, and adds it to the current map or battle scene. TryHandle then
 * reports physics objects that the physics engine records as colliding with that actor; heroes
 * count only when IsPlayerCollidable is set. Once the spawned actor is disposed, the instance
 * marks itself finished and stops matching.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Projections.Elements
{
    [JsonTypeRegistry(typeof(EntityProjectionElement), typeof(ProjectionElement))]
    public class EntityProjectionElement : ProjectionElement
    {
        /// <summary>
        /// Used as an index into RPGAgent.Database.Entities when the instance spawns its actor.
        /// </summary>
        private int entityDefinition = 0;

        public int EntityDefinition { get => entityDefinition; set => UpdateProperty(ref entityDefinition, value); }
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Entity";

        public override ProjectionElementInstance Generate(ProjectionInstance projectionInstance, ProjectionElement element) => new EntityProjectionElementInstance(projectionInstance, this);
    }

    [JsonTypeRegistry(typeof(EntityProjectionElementInstance), typeof(ProjectionElementInstance))]
    public class EntityProjectionElementInstance : ProjectionElementInstance
    {
        /// <summary>
        /// Holds the spawned actor only until it is disposed. While it is null, TryHandle returns
        /// false.
        /// </summary>
        private IEntityActor Entity = null;
        public int EntityDefinition { get; }

        public EntityProjectionElementInstance(ProjectionInstance projectionInstance, ProjectionElement element) : base(projectionInstance, element)
        {
            // The element must be an EntityProjectionElement, since the cast result is
            // dereferenced at once; Generate always passes the definition itself.
            EntityDefinition = (element as EntityProjectionElement).EntityDefinition;
        }

        /// <summary>
        /// Both branches run the same collision test; the split only keeps heroes out unless
        /// IsPlayerCollidable is set.
        /// </summary>
        public override bool TryHandle(IPhysicsObject physicsObject)
        {
            if (Entity != null)
            {
                if (physicsObject is not IHero)
                {
                    // The key is checked first so the indexer is only read for objects that have a
                    // collision entry.
                    if (GameAgent.Physics.Collisions.ContainsKey(physicsObject) && GameAgent.Physics.Collisions[physicsObject].Contains(Entity))
                    {
                        return true;
                    }
                }
                else if (physicsObject is IHero && IsPlayerCollidable)
                {
                    if (GameAgent.Physics.Collisions.ContainsKey(physicsObject) && GameAgent.Physics.Collisions[physicsObject].Contains(Entity))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // After the spawned actor is gone, the instance stops updating and the base update is
            // skipped too.
            if (IsFinished)
                return;

            base.Update(interval, total);

            if (Entity == null)
            {
                // A null result spawns nothing and leaves Entity null, so the lookup is tried
                // again on the next Update.
                RPGEntity entity = RPGAgent.Database.Entities.GetValueAtIndexOrDefault(EntityDefinition);

                if (entity != null)
                {
                    Vector3D position = CachedPosition;
                    // Rotation.Y is used as yaw, X as pitch and Z as roll.
                    var rotationMatrix = System.Numerics.Matrix4x4.CreateFromYawPitchRoll(Rotation.Y, Rotation.X, Rotation.Z);
                    // Subtracting one makes a unit scale add no offset: scale 1, 1, 1 gives a zero
                    // offset.
                    Vector3D baseOffset = Scale.Subtract(Vector3D.One);
                    // Each component is one matrix row dotted with the offset, plus the
                    // translation, so this holds the whole displacement despite its name. With
                    // scale 1, 1, 1 and translation 0, 2, 0, the actor spawns 2 units above the
                    // cached position on Y.
                    Vector3D scale = new(
                        rotationMatrix.M11 * baseOffset.X + rotationMatrix.M12 * baseOffset.Y + rotationMatrix.M13 * baseOffset.Z + Translation.X,
                        rotationMatrix.M21 * baseOffset.X + rotationMatrix.M22 * baseOffset.Y + rotationMatrix.M23 * baseOffset.Z + Translation.Y,
                        rotationMatrix.M31 * baseOffset.X + rotationMatrix.M32 * baseOffset.Y + rotationMatrix.M33 * baseOffset.Z + Translation.Z);

                    position = position.Translate(scale);

                    IEntityActor actor = null;
                    ISceneMap scene = GameAgent.SceneEngine.Find<ISceneMap>();

                    if (scene != null)
                    {
                        actor = scene.GenerateEntityActor(entity, scene.Map);

                        if (actor != null)
                        {
                            actor.VirtualPosition = position;

                            // The actor joins the map scene only when that scene is the current
                            // one, or otherwise joins a current battle; in any other case it is
                            // created but not added to a scene, though it is still kept in Entity.
                            if (GameAgent.SceneEngine.Current == scene)
                            {
                                scene.AddActor(actor);
                            }
                            else if (GameAgent.SceneEngine.Current is ISceneBattle battle)
                            {
                                battle.AddActor(actor);
                            }
                        }
                    }

                    // Stored even when null, for example when no map scene was found, so spawning
                    // is retried on later Updates.
                    Entity = actor;
                }
            }

            // Finishes once the actor is disposed. Clearing Entity stops further collision
            // matches.
            if (Entity?.IsDisposed == true)
            {
                IsFinished = true;
                Entity = null;
            }
        }
    }
}

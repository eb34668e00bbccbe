/*
 * Runtime line hitbox. Each Update clears the previous hits and builds a vector of length Distance
 * along the source's eight-way facing. It scales that vector, rotates it by the modifier rotation
 * and offsets it by the modifier translation. It then asks the physics system for objects along
 * the path from the cached origin. TryHandle only checks membership in that list, so it reflects
 * the latest Update alone and returns false for every object before the first Update.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    [JsonTypeRegistry(typeof(LineProjectionElementInstance), typeof(ProjectionElementInstance))]
    public class LineProjectionElementInstance : ProjectionElementInstance
    {
        public float Distance { get; }

        private float CachedDistanceComponent { get; }

        private List<IPhysicsObject> Collisions = [];

        public LineProjectionElementInstance(ProjectionInstance projectionInstance, LineProjectionElement element)
            : base(projectionInstance, element)
        {
            Distance = element.Distance;
            // Per-axis length for diagonal directions, Distance/√2, so a diagonal vector is as
            // long as a straight one. For example, Distance 2 gives about 1.414 on X and Z, a
            // length of 2.
            CachedDistanceComponent = MathF.Sqrt(MathF.Pow(Distance, 2) / 2);
        }

        /// <summary>
        /// A finished element matches nothing, and with IgnoreSource set the source never matches
        /// even if it lies on the path.
        /// </summary>
        public override bool TryHandle(IPhysicsObject physicsObject) => !IsFinished && (!IgnoreSource || physicsObject != Source) && Collisions.Contains(physicsObject);

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // Clear collisions so that they are refreshed.
            Collisions.Clear();

            Vector3D directionVector = Vector3D.Zero;

            // North is -Z and East is +X. A direction outside these eight cases leaves the zero
            // vector, giving a line with no length.
            switch (CachedPhysicsObject!.Direction)
            {
                case CardinalDirection.Northwest:
                    directionVector = new(-CachedDistanceComponent, 0, -CachedDistanceComponent);
                    break;
                case CardinalDirection.North:
                    directionVector = new(0, 0, -Distance);
                    break;
                case CardinalDirection.Northeast:
                    directionVector = new(CachedDistanceComponent, 0, -CachedDistanceComponent);
                    break;
                case CardinalDirection.East:
                    directionVector = new(Distance, 0, 0);
                    break;
                case CardinalDirection.Southeast:
                    directionVector = new(CachedDistanceComponent, 0, CachedDistanceComponent);
                    break;
                case CardinalDirection.South:
                    directionVector = new(0, 0, Distance);
                    break;
                case CardinalDirection.Southwest:
                    directionVector = new(-CachedDistanceComponent, 0, CachedDistanceComponent);
                    break;
                case CardinalDirection.West:
                    directionVector = new(-Distance, 0, 0);
                    break;
            }

            // The base Update puts the source's facing into Rotation.Y before the modifiers run,
            // but the direction vector above already points that way, so the facing is taken out
            // and only the modifiers' rotation turns the line.
            float facingYaw = MathAgent.ConvertDirectionToRadians(CachedPhysicsObject.Direction);
            // For example, with no modifier rotation Rotation.Y equals facingYaw, the yaw becomes
            // 0, and the vector keeps the direction picked above.
            Matrix4x4 orientationMatrix = Matrix4x4.CreateFromYawPitchRoll(Rotation.Y - facingYaw, Rotation.X, Rotation.Z);

            Vector3D scaledVector = directionVector.Scale(Scale);
            // Scale is applied before rotation so it stretches along the line's own axes, and
            // translation is added last so it is not rotated.
            Vector3D positionVector = scaledVector.Transform(orientationMatrix).Translate(Translation);

            // The source is passed as the object to exclude only when IgnoreSource is set;
            // otherwise null is passed.
            Collisions.AddRange(GameAgent.Physics.GetPathObjectCollisions(CachedPosition, positionVector, IgnoreSource ? Source as IPhysicsObject : null));
        }
    }
}

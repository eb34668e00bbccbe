/*
 * Moves a projection element along the facing direction of the element's source on each update
 * inside the modifier's active time window. The constructor copies Distance, works out the
 * per-axis share for diagonal moves, and looks up the source as an IPhysicsObject once. Each
 * Update then reads the source's current Direction and turns it into an offset on the X/Z plane.
 * It adds that offset to the element's Translation. North is -Z, South +Z, East +X and West -X.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(OriginRotationProjectionElementModifierInstance), typeof(ProjectionElementModifierInstance))]
    public class OriginRotationProjectionElementModifierInstance : ProjectionElementModifierInstance
    {
        public float Distance { get; }

        /// <summary>
        /// Per-axis size of a diagonal step, sqrt(Distance²/2), so a diagonal offset has the same
        /// length as a straight one. For Distance 10 this is sqrt(50) ≈ 7.07, and (7.07, 0, 7.07)
        /// has length 10. Because of the square root it is never negative, while straight moves use
        /// the signed Distance.
        /// </summary>
        private float CachedDistanceComponent { get; }

        /// <summary>
        /// Null when the element's source is not an IPhysicsObject, for example a plain position;
        /// Update then leaves the element alone.
        /// </summary>
        private IPhysicsObject CachedPhysicsObject { get; }

        public OriginRotationProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, OriginAlignmentProjectionElementModifier projectionElementModifier) :
            base(projectionElementInstance, projectionElementModifier)
        {
            Distance = projectionElementModifier.Distance;
            CachedDistanceComponent = MathF.Sqrt(MathF.Pow(Distance, 2) / 2);
            CachedPhysicsObject = ProjectionElementInstance.Source as IPhysicsObject;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // Elapsed has just been advanced by base.Update, so the window is checked against the
            // current time. Both ends are inclusive: with Offset 1s and Duration 2s the modifier
            // acts while Elapsed is between 1s and 3s. A null Duration means no end.
            if (Elapsed < Offset || (Duration != null && (Elapsed > Offset + Duration)))
            {
                return;
            }

            if (CachedPhysicsObject != null)
            {
                Vector3D vector = Vector3D.Zero;
                // Direction is read on every update, so the offset follows the source as it turns.
                // A direction not listed here leaves the vector at Vector3D.Zero.
                switch (CachedPhysicsObject.Direction)
                {
                    case CardinalDirection.Northwest:
                        vector = new Vector3D(-CachedDistanceComponent, 0, -CachedDistanceComponent);
                        break;
                    case CardinalDirection.North:
                        vector = new Vector3D(0, 0, -Distance);
                        break;
                    case CardinalDirection.Northeast:
                        vector = new Vector3D(CachedDistanceComponent, 0, -CachedDistanceComponent);
                        break;
                    case CardinalDirection.East:
                        vector = new Vector3D(Distance, 0, 0);
                        break;
                    case CardinalDirection.Southeast:
                        vector = new Vector3D(CachedDistanceComponent, 0, CachedDistanceComponent);
                        break;
                    case CardinalDirection.South:
                        vector = new Vector3D(0, 0, Distance);
                        break;
                    case CardinalDirection.Southwest:
                        vector = new Vector3D(-CachedDistanceComponent, 0, CachedDistanceComponent);
                        break;
                    case CardinalDirection.West:
                        vector = new Vector3D(-Distance, 0, 0);
                        break;
                }

                // The offset goes onto the element's current Translation on every active update,
                // not only once.
                ProjectionElementInstance.Translation = ProjectionElementInstance.Translation.Translate(vector);
            }
        }
    }
}

/*
 * Turns a projection element by a rotation that grows over time. It keeps its own running total,
 * advanced each update by Velocity scaled by that interval's length in seconds. It then applies
 * that total to the element's rotation.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(RotationalVelocityProjectionElementModifierInstance), typeof(ProjectionElementModifierInstance))]
    public class RotationalVelocityProjectionElementModifierInstance : ProjectionElementModifierInstance
    {
        public Vector3D Velocity { get; }

        /// <summary>
        /// Accumulated rotation since the window opened. It starts at zero and is never reset, so
        /// it keeps growing while the modifier is active.
        /// </summary>
        private Vector3D Rotation { get; set; } = Vector3D.Zero;

        public RotationalVelocityProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, RotationalVelocityProjectionElementModifier projectionElementModifier) :
            base(projectionElementInstance, projectionElementModifier)
        {
            Velocity = projectionElementModifier.Velocity;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            if (Elapsed < Offset || (Duration != null && (Elapsed > Offset + Duration)))
            {
                return;
            }

            // The whole running total, not just this step's share, is applied to the element on
            // every active update. A zero interval, such as the first update after construction,
            // leaves the total unchanged.
            Rotation = Rotation.Translate(Velocity.Scale((float)interval.TotalSeconds));
            ProjectionElementInstance.Rotation = ProjectionElementInstance.Rotation.Translate(Rotation);
        }
    }
}

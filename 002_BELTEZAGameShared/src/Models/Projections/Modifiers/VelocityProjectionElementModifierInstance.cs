/*
 * Runtime velocity modifier. While inside its active window, each Update adds velocity × interval
 * to a running displacement. It then adds that running total to the element's Translation, which
 * the element resets to zero before each modifier pass.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(VelocityProjectionElementModifierInstance), typeof(ProjectionElementModifierInstance))]
    public class VelocityProjectionElementModifierInstance : ProjectionElementModifierInstance
    {
        private Vector3D Translation { get; set; } = Vector3D.Zero;

        public Vector3D Velocity { get; }

        public VelocityProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, VelocityProjectionElementModifier projectionElementModifier)
            : base(projectionElementInstance, projectionElementModifier)
        {
            Velocity = projectionElementModifier.Velocity;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // Active from Offset up to Offset + Duration, with no end when Duration is null.
            // Outside that window nothing is added, so that frame's element Translation lacks this
            // displacement.
            if (Elapsed < Offset || (Duration != null && Elapsed > (Offset + Duration ?? TimeSpan.Zero)))
                return;

            // For example, a velocity of (2,0,0) with 0.5 s intervals gives a displacement of 1
            // after the first active update and 2 after the second.
            Translation = Translation.Translate(Velocity.Scale((float)interval.TotalSeconds));
            ProjectionElementInstance.Translation = ProjectionElementInstance.Translation.Translate(Translation);
        }
    }
}

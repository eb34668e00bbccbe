/*
 * Applies the configured scale to a projection element during the modifier's active window. The
 * vector is copied from the settings when the instance is built and is applied on every update in
 * the window, rather than once.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(ScaleProjectionElementModifierInstance), typeof(ProjectionElementModifierInstance))]
    public class ScaleProjectionElementModifierInstance : ProjectionElementModifierInstance
    {
        public Vector3D Scale { get; }

        public ScaleProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, ScaleProjectionElementModifier projectionElementModifier) :
            base(projectionElementInstance, projectionElementModifier)
        {
            Scale = projectionElementModifier.Scale;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            if (Elapsed < Offset || (Duration != null && (Elapsed > Offset + Duration)))
            {
                return;
            }

            // Runs after the window check, so updates before Offset or past Offset + Duration
            // leave the element's Scale untouched.
            ProjectionElementInstance.Scale = ProjectionElementInstance.Scale.Scale(Scale);
        }
    }
}

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(RotationProjectionElementModifierInstance), typeof(ProjectionElementModifierInstance))]
    public class RotationProjectionElementModifierInstance : ProjectionElementModifierInstance
    {
        public Vector3D Rotation { get; }

        public RotationProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, RotationProjectionElementModifier projectionElementModifier) :
            base(projectionElementInstance, projectionElementModifier)
        {
            // Degrees are converted to radians once at creation, not on every update.
            Rotation = new Vector3D(MathAgent.ConvertDegreesToRadians(projectionElementModifier.Rotation.X, true),
                                    MathAgent.ConvertDegreesToRadians(projectionElementModifier.Rotation.Y, true),
                                    MathAgent.ConvertDegreesToRadians(projectionElementModifier.Rotation.Z, true));
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            if (Elapsed < Offset || (Duration != null && (Elapsed > Offset + Duration)))
            {
                return;
            }

            // On each active update the element's rotation is multiplied by these converted values
            // rather than added to.
            ProjectionElementInstance.Rotation = ProjectionElementInstance.Rotation.Scale(Rotation);
        }
    }
}

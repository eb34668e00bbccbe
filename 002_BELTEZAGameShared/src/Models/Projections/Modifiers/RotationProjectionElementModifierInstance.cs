/*
 * Adds a fixed rotation to a projection element on each update that falls inside the modifier's
 * time window. The constructor converts the configured degrees to radians once through MathAgent.
 * Update then adds those converted values to the element's rotation, component by component.
 */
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
        /// <summary>
        /// Already in radians and fixed when constructed; edits to the settings afterwards do not
        /// change it.
        /// </summary>
        public Vector3D Rotation { get; }

        public RotationProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, RotationProjectionElementModifier projectionElementModifier) :
            base(projectionElementInstance, projectionElementModifier)
        {
            Rotation = new Vector3D(MathAgent.ConvertDegreesToRadians(projectionElementModifier.Rotation.X, true),
                                    MathAgent.ConvertDegreesToRadians(projectionElementModifier.Rotation.Y, true),
                                    MathAgent.ConvertDegreesToRadians(projectionElementModifier.Rotation.Z, true));
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // Same inclusive window as the other modifiers: inactive before Offset, and after
            // Offset + Duration when Duration is set.
            if (Elapsed < Offset || (Duration != null && (Elapsed > Offset + Duration)))
            {
                return;
            }

            // On each active update these converted values are added to the element's rotation.
            ProjectionElementInstance.Rotation = new Vector3D(ProjectionElementInstance.Rotation.X + Rotation.X,
                                                              ProjectionElementInstance.Rotation.Y + Rotation.Y,
                                                              ProjectionElementInstance.Rotation.Z + Rotation.Z);
        }
    }
}

/*
 * Settings for a modifier that adds a fixed rotation, given in degrees, to a projection element.
 * The whole value lives in the Rotation vector. X, Y and Z are editing helpers that rebuild the
 * vector, so each change goes through the one observable Rotation property.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(RotationProjectionElementModifier), typeof(ProjectionElementModifier))]
    public class RotationProjectionElementModifier : ProjectionElementModifier
    {
        /// <summary>
        /// Starts at one on every axis, not zero, so a new modifier turns the element on all three
        /// axes until edited.
        /// </summary>
        private Vector3D rotation = Vector3D.One;

        public Vector3D Rotation
        {
            get => rotation;
            set => UpdateProperty(ref rotation, value);
        }

        /// <summary>
        /// Replaces the whole vector so UpdateProperty raises a single change for Rotation. Both
        /// JSON serializers ignore this property, so only Rotation is stored.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float X
        {
            get => Rotation.X;
            set => Rotation = new Vector3D(value, Rotation.Y, Rotation.Z);
        }


        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Y
        {
            get => Rotation.Y;
            set => Rotation = new Vector3D(Rotation.X, value, Rotation.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Z
        {
            get => Rotation.Z;
            set => Rotation = new Vector3D(Rotation.X, Rotation.Y, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Rotation";

        public override ProjectionElementModifierInstance Generate(ProjectionElementInstance projectionElementInstance) => new RotationProjectionElementModifierInstance(projectionElementInstance, this);
    }
}

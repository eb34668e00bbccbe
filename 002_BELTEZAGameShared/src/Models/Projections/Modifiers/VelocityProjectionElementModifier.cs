/*
 * Serializable modifier definition holding a constant velocity, zero by default. X, Y and Z edit
 * one component by replacing the whole vector, so each edit still goes through UpdateProperty.
 * They are kept out of JSON because Velocity already carries the same values. Generate builds an
 * instance bound to one element instance.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(VelocityProjectionElementModifier), typeof(ProjectionElementModifier))]
    public class VelocityProjectionElementModifier : ProjectionElementModifier
    {
        private Vector3D velocity = Vector3D.Zero;

        public Vector3D Velocity { get => velocity; set => UpdateProperty(ref velocity, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float X { get => Velocity.X; set => Velocity = new Vector3D(value, Velocity.Y, Velocity.Z); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Y { get => Velocity.Y; set => Velocity = new Vector3D(Velocity.X, value, Velocity.Z); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Z { get => Velocity.Z; set => Velocity = new Vector3D(Velocity.X, Velocity.Y, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => nameof(Velocity);

        /// <summary>
        /// Called from the element instance's constructor, once per modifier.
        /// </summary>
        public override ProjectionElementModifierInstance Generate(ProjectionElementInstance projectionElementInstance) => new VelocityProjectionElementModifierInstance(projectionElementInstance, this);
    }
}

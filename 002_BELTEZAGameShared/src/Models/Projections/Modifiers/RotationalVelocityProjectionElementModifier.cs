/*
 * Settings for a modifier that spins a projection element at a rate per second on each axis. As in
 * the other vector modifiers, Velocity is the single observable, serialized value. The X, Y and Z
 * helpers rebuild the vector and are ignored by both JSON serializers.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(RotationalVelocityProjectionElementModifier), typeof(ProjectionElementModifier))]
    public class RotationalVelocityProjectionElementModifier : ProjectionElementModifier
    {
        /// <summary>
        /// Zero by default, so a new modifier has no effect until a rate is set.
        /// </summary>
        private Vector3D velocity = Vector3D.Zero;

        public Vector3D Velocity
        {
            get => velocity;
            set => UpdateProperty(ref velocity, value);
        }

        /// <summary>
        /// Replaces the whole Velocity vector instead of changing one part, so the change
        /// notification always covers the full value.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float X
        {
            get => Velocity.X;
            set => Velocity = new Vector3D(value, Velocity.Y, Velocity.Z);
        }


        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Y
        {
            get => Velocity.Y;
            set => Velocity = new Vector3D(Velocity.X, value, Velocity.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Z
        {
            get => Velocity.Z;
            set => Velocity = new Vector3D(Velocity.X, Velocity.Y, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Rotational Velocity";

        public override ProjectionElementModifierInstance Generate(ProjectionElementInstance projectionElementInstance) => new RotationalVelocityProjectionElementModifierInstance(projectionElementInstance, this);
    }
}

/*
 * Defines an annotation effect that moves an annotation using a stored acceleration and starting
 * velocity. GetInstance hands both vectors to a MovementAnnotationEffectInstance, which applies
 * them on each update. The per-axis float properties read and write single components of those two
 * vectors. Only the vectors themselves are serialized.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System.Text.Json;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
    [JsonTypeRegistry(typeof(MovementAnnotationEffect), new[] { typeof(AnnotationEffect) })]
    public class MovementAnnotationEffect : AnnotationEffect
    {
        #region Fields

        private Vector3D acceleration;
        private Vector3D velocity;

        #endregion

        #region Properties

        public Vector3D Acceleration
        {
            get => acceleration;
            set => UpdateProperty(ref acceleration, value);
        }

        // This and the other per-axis properties are ignored by both Newtonsoft.Json and
        // System.Text.Json, because they only mirror Acceleration or Velocity and would duplicate
        // stored data.
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float AccelerationX
        {
            get => Acceleration.X;
            // A new vector with one component replaced is assigned through Acceleration, so the
            // change still goes through UpdateProperty.
            set => Acceleration = new Vector3D(value, Acceleration.Y, Acceleration.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float AccelerationY
        {
            get => Acceleration.Y;
            set => Acceleration = new Vector3D(Acceleration.X, value, Acceleration.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float AccelerationZ
        {
            get => Acceleration.Z;
            set => Acceleration = new Vector3D(Acceleration.X, Acceleration.Y, value);
        }

        public Vector3D Velocity
        {
            get => velocity;
            set => UpdateProperty(ref velocity, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float VelocityX
        {
            get => Velocity.X;
            // Same pattern as the acceleration axes: the whole Velocity vector is rebuilt and
            // assigned, never changed in place.
            set => Velocity = new Vector3D(value, Velocity.Y, Velocity.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float VelocityY
        {
            get => Velocity.Y;
            set => Velocity = new Vector3D(Velocity.X, value, Velocity.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float VelocityZ
        {
            get => Velocity.Z;
            set => Velocity = new Vector3D(Velocity.X, Velocity.Y, value);
        }

        #endregion

        #region Constructors

        public MovementAnnotationEffect()
        {
            Name = "Movement";
        }

        #endregion

        #region Methods

        // Each call builds a new instance tied to the given annotation instance, so one definition
        // can drive many annotations.
        public override AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance)
        {
            return new MovementAnnotationEffectInstance(annotationInstance, this);
        }

        #endregion
    }
}

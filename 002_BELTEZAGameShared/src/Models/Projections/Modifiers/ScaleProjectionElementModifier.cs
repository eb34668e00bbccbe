/*
 * Settings for a modifier that scales a projection element. Scale is the observable, serialized
 * vector. X, Y and Z let an editor change one axis by rebuilding the vector, and both JSON
 * serializers ignore them.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(ScaleProjectionElementModifier), typeof(ProjectionElementModifier))]
    public class ScaleProjectionElementModifier : ProjectionElementModifier
    {
        /// <summary>
        /// Starts at one on every axis.
        /// </summary>
        private Vector3D scale = Vector3D.One;

        public Vector3D Scale
        {
            get => scale;
            set => UpdateProperty(ref scale, value);
        }

        /// <summary>
        /// Goes through the Scale setter, so UpdateProperty sees a new vector and raises one change
        /// for the whole value.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float X
        {
            get => Scale.X;
            set => Scale = new Vector3D(value, Scale.Y, Scale.Z);
        }


        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Y
        {
            get => Scale.Y;
            set => Scale = new Vector3D(Scale.X, value, Scale.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Z
        {
            get => Scale.Z;
            set => Scale = new Vector3D(Scale.X, Scale.Y, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Scale";

        public override ProjectionElementModifierInstance Generate(ProjectionElementInstance projectionElementInstance) => new ScaleProjectionElementModifierInstance(projectionElementInstance, this);
    }
}

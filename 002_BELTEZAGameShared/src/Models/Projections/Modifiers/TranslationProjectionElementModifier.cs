/*
 * Settings for a modifier that moves a projection element by a fixed offset. Translation is the
 * observable vector that gets serialized. The X, Y and Z helpers edit one axis by building a new
 * vector through the Translation setter and are ignored by both JSON serializers.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(TranslationProjectionElementModifier), typeof(ProjectionElementModifier))]
    public class TranslationProjectionElementModifier : ProjectionElementModifier
    {
        /// <summary>
        /// Zero by default, so a new modifier does not move the element until an offset is set.
        /// </summary>
        private Vector3D translation = Vector3D.Zero;

        public Vector3D Translation
        {
            get => translation;
            set => UpdateProperty(ref translation, value);
        }

        /// <summary>
        /// Keeps the other two axes and swaps in the new X, so the change notification covers the
        /// full Translation.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float X
        {
            get => Translation.X;
            set => Translation = new Vector3D(value, Translation.Y, Translation.Z);
        }


        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Y
        {
            get => Translation.Y;
            set => Translation = new Vector3D(Translation.X, value, Translation.Z);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float Z
        {
            get => Translation.Z;
            set => Translation = new Vector3D(Translation.X, Translation.Y, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Translation";

        public override ProjectionElementModifierInstance Generate(ProjectionElementInstance projectionElementInstance) => new TranslationProjectionElementModifierInstance(projectionElementInstance, this);
    }
}

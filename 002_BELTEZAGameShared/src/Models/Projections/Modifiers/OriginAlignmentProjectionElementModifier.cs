/*
 * Holds the editable, observable settings for a modifier that pushes a projection element along
 * its source's facing direction by Distance. Edits to Distance go through UpdateProperty. Generate
 * builds an OriginRotationProjectionElementModifierInstance, which copies Distance when it is
 * created, so later edits here do not reach instances that already exist.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(OriginAlignmentProjectionElementModifier), typeof(ProjectionElementModifier))]
    public class OriginAlignmentProjectionElementModifier : ProjectionElementModifier
    {
        private float distance;

        public float Distance
        {
            get => distance;
            set => UpdateProperty(ref distance, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Origin Alignment";

        public override ProjectionElementModifierInstance Generate(ProjectionElementInstance projectionElementInstance) => new OriginRotationProjectionElementModifierInstance(projectionElementInstance, this);
    }
}

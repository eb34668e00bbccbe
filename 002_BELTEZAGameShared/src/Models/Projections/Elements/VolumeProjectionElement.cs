/*
 * Serializable definition of a box-shaped projection element, holding full width, height and depth
 * (each 1 by default) and building a VolumeProjectionElementInstance from itself.
 */
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    [JsonTypeRegistry(typeof(VolumeProjectionElement), typeof(ProjectionElement))]
    public class VolumeProjectionElement : ProjectionElement
    {
        private float height = 1;
        private float depth = 1;
        private float width = 1;

        public float Depth { get => depth; set => UpdateProperty(ref depth, value); }

        public float Height { get => height; set => UpdateProperty(ref height, value); }

        public float Width { get => width; set => UpdateProperty(ref width, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Volume";

        public override ProjectionElementInstance Generate(ProjectionInstance projectionInstance, ProjectionElement element) => new VolumeProjectionElementInstance(projectionInstance, this);
    }
}

/*
 * Serializable definition of a line-shaped projection element, adding a length to the shared
 * element settings and building a LineProjectionElementInstance from itself.
 */
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    [JsonTypeRegistry(typeof(LineProjectionElement), typeof(ProjectionElement))]
    public class LineProjectionElement : ProjectionElement
    {
        /// <summary>
        /// Length of the line before any modifier scale; defaults to 1.
        /// </summary>
        private float distance = 1;

        public float Distance { get => distance; set => UpdateProperty(ref distance, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Line";

        public override ProjectionElementInstance Generate(ProjectionInstance projectionInstance, ProjectionElement element) => new LineProjectionElementInstance(projectionInstance, this);
    }
}

/*
 * Serializable definition of a sphere-shaped projection element, adding a diameter and building a
 * SphereProjectionElementInstance from itself.
 */
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    [JsonTypeRegistry(typeof(SphereProjectionElement), typeof(ProjectionElement))]
    public class SphereProjectionElement : ProjectionElement
    {
        /// <summary>
        /// Full diameter before scale; the instance halves it to get the radius.
        /// </summary>
        private float diameter = 1;

        public float Diameter { get => diameter; set => UpdateProperty(ref diameter, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Sphere";

        public override ProjectionElementInstance Generate(ProjectionInstance projectionInstance, ProjectionElement element) => new SphereProjectionElementInstance(projectionInstance, this);
    }
}

/*
 * Base settings shared by every projection element modifier. It is observable, so property edits
 * raise change notifications through UpdateProperty. Generate is the factory that turns these
 * settings into a runtime instance bound to one ProjectionElementInstance.
 */
using BELTEZA.Game.Shared.Models.Projections.Elements;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    public abstract class ProjectionElementModifier : Observable
    {
        private TimeSpan offset = TimeSpan.Zero;
        /// <summary>
        /// Null means the modifier never stops once Offset has passed; the instances test for null
        /// before adding it to Offset.
        /// </summary>
        private TimeSpan? duration;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract string Name { get; }

        public TimeSpan? Duration 
        {
            get => duration;
            set => UpdateProperty(ref duration, value);
        }

        public TimeSpan Offset
        {
            get => offset;
            set => UpdateProperty(ref offset, value);
        }

        public abstract ProjectionElementModifierInstance Generate(ProjectionElementInstance projectionElementInstance);
    }
}

using BELTEZA.Game.Shared.Agents;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Defines a light source with properties such as color, flickering, position, and radius.
    /// </summary>
    public class LightDefinition : Observable, IPosition
    {
        /// <summary>
        /// The color of the light source.
        /// </summary>
        private Color color = Color.White;

        /// <summary>
        /// Whether the light flickers.
        /// </summary>
        private bool flicker = false;

        /// <summary>
        /// How long the light should flicker for.
        /// </summary>
        private TimeSpan flickerDuration = TimeSpan.Zero;

        /// <summary>
        /// The unique ID of the light.
        /// </summary>
        private int id;
        
        /// <summary>
        /// The maximum intensity of the light.
        /// </summary>
        /// <remarks>This is used when the light flickers.</remarks>
        private float maximumIntensity = 1f;
        
        /// <summary>
        /// The maximum radius of the light.
        /// </summary>
        /// <remarks>This is used when the light flickers.</remarks>
        private float maximumRadius = 1f;
        
        /// <summary>
        /// The minimum intensity of the light.
        /// </summary>
        /// <remarks>This is used when the light flickers.</remarks>
        private float minimumIntensity = 0f;
        
        /// <summary>
        /// The minimum radius of the light.
        /// </summary>
        /// <remarks>This is used when the light flickers.</remarks>
        private float minimumRadius = 1f;

        /// <summary>
        /// The position of the light.
        /// </summary>
        private Vector3D position;

        /// <summary>
        /// Gets or sets the color of the light source.
        /// </summary>
        /// <value>The color.</value>
        public Color Color
        {
            get => color;
            set => this.UpdateProperty(ref color, value);
        }

        /// <summary>
        /// Gets a value indicating whether the light is flickering.
        /// </summary>
        /// <value><c>true</c> if flickering; otherwise, <c>false</c>.</value>
        public bool Flicker
        {
            get => flicker;
            set => this.UpdateProperty(ref flicker, value);
        }

        /// <summary>
        /// Gets or sets the flicker duration.
        /// </summary>
        /// <value>The flicker duration.</value>
        public TimeSpan FlickerDuration
        {
            get => flickerDuration;
            set => this.UpdateProperty(ref flickerDuration, value);
        }

        /// <summary>
        /// Gets or sets the unique ID of the light.
        /// </summary>
        /// <value>The unique ID.</value>
        public int ID
        {
            get => id;
            set => this.UpdateProperty(ref id, value);
        }

        /// <summary>
        /// Gets or sets the maximum intensity of the light.
        /// </summary>
        /// <value>The maximum intensity.</value>
        public float MaximumIntensity
        {
            get => maximumIntensity;
            set => this.UpdateProperty(ref maximumIntensity, value);
        }

        /// <summary>
        /// Gets or sets the maximum radius of the light.
        /// </summary>
        /// <value>The maximum radius.</value>
        public float MaximumRadius
        {
            get => maximumRadius;
            set => this.UpdateProperty(ref maximumRadius, value);
        }

        /// <summary>
        /// Gets or sets the minimum intensity of the light.
        /// </summary>
        /// <value>The minimum intensity.</value>
        public float MinimumIntensity
        {
            get => minimumIntensity;
            set => this.UpdateProperty(ref minimumIntensity, value);
        }

        /// <summary>
        /// Gets or sets the minimum radius of the light.
        /// </summary>
        /// <value>The minimum radius.</value>
        public float MinimumRadius
        {
            get => minimumRadius;
            set => this.UpdateProperty(ref minimumRadius, value);
        }

        /// <summary>
        /// Gets or sets the position of the light.
        /// </summary>
        /// <value>The position.</value>
        public Vector3D Position
        {
            get => position;
            set => this.UpdateProperty(ref position, value);
        }

        /// <summary>
        /// Gets the elapsed time since the flicker.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public TimeSpan Elapsed { get; set; }

        /// <summary>
        /// Gets the flickering intensity.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float? FlickerIntensity { get; set; }

        /// <summary>
        /// Gets the flickering radius.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float? FlickerRadius { get; set; }
    }
}

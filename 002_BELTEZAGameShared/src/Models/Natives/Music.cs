using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Defines music with properties such as name, position, volume, etc.
    /// </summary>
    public class Music
    {
        /// <summary>
        /// Gets or sets the fade-in duration.
        /// </summary>
        /// <value>The duration the music would play before the start of the track.</value>
        public TimeSpan FadeIn { get; set; }

        /// <summary>
        /// Gets a value indicating whether the music is looping.
        /// </summary>
        /// <value><c>true</c> if looping; otherwise, <c>false</c>.</value>
        public bool IsLooping { get; set; } = true;

        /// <summary>
        /// Gets or sets the length of the loop.
        /// </summary>
        /// <value>The length of the loop.</value>
        public TimeSpan? LoopLength { get; set; }

        /// <summary>
        /// Gets or sets the start of the loop.
        /// </summary>
        /// <value>The start of the loop.</value>
        public TimeSpan? LoopStart { get; set; }

        /// <summary>
        /// Gets or sets the music resource name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the music pan.
        /// </summary>
        /// <value>The pan.</value>
        public float Pan { get; set; } = 0f;

        /// <summary>
        /// Gets or sets the music pitch.
        /// </summary>
        /// <value>The pitch.</value>
        public float Pitch { get; set; } = 0f;

        /// <summary>
        /// Gets sets the position.
        /// </summary>
        /// <value>The position.</value>
        public TimeSpan Position { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Gets sets the volume.
        /// </summary>
        /// <value>The volume.</value>
        /// <remarks>Valid values range from <c>0.0</c> to <c>1.0</c>.</remarks>
        public float Volume { get; set; } = 1f;
    }
}

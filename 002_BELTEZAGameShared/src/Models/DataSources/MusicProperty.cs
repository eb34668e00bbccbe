using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Values scripts can read about the music track. Position and Length are in milliseconds, so
    /// 2.5 seconds reads as 2500.
    /// </summary>
    public enum MusicProperty
    {
        /// <summary>
        /// Gets track name.
        /// </summary>
        [Description("Name")]
        Name,

        /// <summary>
        /// Gets pan.
        /// </summary>
        [Description("Pan")]
        Pan,

        /// <summary>
        /// Gets pitch.
        /// </summary>
        [Description("Pitch")]
        Pitch,

        /// <summary>
        /// Gets position (in milliseconds).
        /// </summary>
        [Description("Position (milliseconds)")]
        Position,

        /// <summary>
        /// Gets length (in milliseconds).
        /// </summary>
        [Description("Length (milliseconds)")]
        Length,

        /// <summary>
        /// Gets volume.
        /// </summary>
        [Description("Volume")]
        Volume,
    }
}

using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Values scripts can read about the background effect track. Position and Length are in
    /// milliseconds, so a 90-second track reports a Length of 90000.
    /// </summary>
    public enum BackgroundEffectProperty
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

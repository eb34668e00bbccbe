using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Current and prior mouse coordinates. Subtracting the two gives the movement, for example
    /// MouseX 120 minus PriorMouseX 100 equals 20.
    /// </summary>
    public enum InputProperty
    {
        /// <summary>
        /// Gets mouse location (X).
        /// </summary>
        [Description("Mouse Location - X")]
        MouseX,

        /// <summary>
        /// Gets mouse location (Y).
        /// </summary>
        [Description("Mouse Location - Y")]
        MouseY,

        /// <summary>
        /// Gets prior mouse location (X).
        /// </summary>
        [Description("Prior Mouse Location - X")]
        PriorMouseX,

        /// <summary>
        /// Gets prior mouse location (Y).
        /// </summary>
        [Description("Prior Mouse Location - Y")]
        PriorMouseY,
    }
}

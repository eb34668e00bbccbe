using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Input state flags visible to scripts.
    /// </summary>
    public enum InputFlag
    {
        /// <summary>
        /// Gets whether movement input is active.
        /// </summary>
        [Description("Is Movement Input Active")]
        IsMovement,
    }
}

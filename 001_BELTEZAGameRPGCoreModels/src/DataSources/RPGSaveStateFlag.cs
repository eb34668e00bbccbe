using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Save State
    /// </summary>
    public enum RPGSaveStateFlag
    {
        /// <summary>
        /// Is visible?
        /// </summary>
        [Description("Is Visible")]
        IsVisible,
        /// <summary>
        /// Is an empty save slot?
        /// </summary>
        [Description("Is Empty")]
        IsEmpty,
    }
}

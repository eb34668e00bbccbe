using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Database.System
{
    /// <summary>
    /// Defines a skill settings database
    /// </summary>
    public class SkillSettingsDatabase : Observable
    {
        /// <summary>
        /// Pointless skill use is blocked unless this is turned off, matching the inventory
        /// setting.
        /// </summary>
        private bool preventPointlessUse = true;

        /// <summary>
        /// Gets or sets whether to prevent pointless skill usage
        /// </summary>
        public bool PreventPointlessUse { get => preventPointlessUse; set => UpdateProperty(ref preventPointlessUse, value); }
    }
}

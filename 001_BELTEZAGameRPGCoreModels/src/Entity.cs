using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models
{
    /// <summary>
    /// Base of every map entity: an ordered list of scripts, of which the entity's script handler
    /// runs the one whose conditions are met.
    /// </summary>
    public abstract class Entity : Observable
    {
        private Script[] scripts = new Script[0];

        /// <summary>
        /// Gets or sets the entity's scripts. They are scanned in order; entity scripts are
        /// EntityScript instances stored as their base type.
        /// </summary>
        public Script[] Scripts
        {
            get => scripts;
            set => UpdateProperty(ref scripts, value);
        }
    }
}

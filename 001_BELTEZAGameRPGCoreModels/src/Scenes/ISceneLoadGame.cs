using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scenes;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// Load Game
    /// </summary>
    /// <seealso cref="BaseModel"/>
    /// <seealso cref="CoreInterface"/>
    /// <seealso cref="IScene"/>
    [Description("Load Game")]
    public interface ISceneLoadGame : IScene
    {
        /// <summary>
        /// Uses the state
        /// </summary>
        /// <param name="state">The state</param>
        void UseState(RPGSaveState state);
    }
}

using BELTEZA.Game.Shared.Models.Scenes;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// The game over scene, shown when the party is defeated.
    /// </summary>
    /// <seealso cref="IScene"/>
    [Description("Game Over")]
    public interface ISceneGameOver : IScene
    {
    }
}

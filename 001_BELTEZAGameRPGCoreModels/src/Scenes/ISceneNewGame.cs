using BELTEZA.Game.Shared.Models.Scenes;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// The new game scene, pushed over the title scene to start a new game.
    /// </summary>
    /// <seealso cref="IScene"/>
    [Description("New Game")]
    public interface ISceneNewGame : IScene
    {
    }
}

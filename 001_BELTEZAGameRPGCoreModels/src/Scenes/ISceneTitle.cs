using BELTEZA.Game.Shared.Models.Scenes;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// The title scene, shown when the game starts and returned to when it resets.
    /// </summary>
    /// <seealso cref="IScene"/>
    [Description("Title")]
    public interface ISceneTitle : IScene
    {
    }
}

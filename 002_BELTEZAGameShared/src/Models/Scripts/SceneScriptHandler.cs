using BELTEZA.Game.Shared.Models.Scenes;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// Runs scripts for a scene, such as those tied to virtual keys; the scene is the parameter of
    /// every command.
    /// </summary>
    public class SceneScriptHandler : ScriptHandler<IScene>
    {
        #region Constructors

        /// <summary>
        /// Creates a handler that runs scripts from the source for the scene.
        /// </summary>
        public SceneScriptHandler(IScene instance, object source) : base(instance, source)
        {
        }

        #endregion
    }
}

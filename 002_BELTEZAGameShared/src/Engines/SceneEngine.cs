namespace BELTEZA.Game.Shared.Engines
{
    /// <summary>
    /// The scene engine a core runs its scenes on; the stack behaviour is all the base class's.
    /// </summary>
    public class SceneEngine : BaseSceneEngine
    {
    }
}

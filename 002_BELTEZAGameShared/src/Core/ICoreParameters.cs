namespace BELTEZA.Game.Shared.Core
{
    /// <summary>
    /// Marks the parameters object of a core.
    /// </summary>
    public interface ICoreParameters
    {
    }
}

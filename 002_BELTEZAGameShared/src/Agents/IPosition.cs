using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Agents
{
    /// <summary>
    /// Exposes the current position of an object; read-only, so callers cannot move the object
    /// through this interface.
    /// </summary>
    public interface IPosition
    {
        #region Properties

        /// <summary>
        /// Gets the current position.
        /// </summary>
        Vector3D Position { get; }

        #endregion Properties
    }
}

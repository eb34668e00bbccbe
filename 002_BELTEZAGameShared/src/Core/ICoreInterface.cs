namespace BELTEZA.Game.Shared.Core
{
    /// <summary>
    /// Enables/provides sealing of objects.
    /// </summary>
    public interface ICoreInterface
    {
        #region Properties

        /// <summary>
        /// Gets whether object is sealed.
        /// </summary>
        bool IsSealed { get; }

        #endregion Properties
    }
}

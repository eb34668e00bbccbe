namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// Entity Movement Pattern
    /// </summary>
    public enum EntityMovementType
    {
        /// <summary>
        /// The none
        /// </summary>
        None = 0,
        /// <summary>
        /// The random
        /// </summary>
        Random = 1,
        /// <summary>
        /// The path
        /// </summary>
        Path = 2,
    }
}

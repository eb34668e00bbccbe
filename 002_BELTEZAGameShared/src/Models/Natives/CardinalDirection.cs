namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// The order runs clockwise starting from Northwest, so neighbouring values are neighbouring
    /// directions.
    /// </summary>
    public enum CardinalDirection
    {
        /// <summary>
        /// &#8598;
        /// </summary>
        Northwest,

        /// <summary>
        /// &#8593;
        /// </summary>
        North,

        /// <summary>
        /// &#8599;
        /// </summary>
        Northeast,

        /// <summary>
        /// &#8594;
        /// </summary>
        East,

        /// <summary>
        /// &#8600;
        /// </summary>
        Southeast,

        /// <summary>
        /// &#8595;
        /// </summary>
        South,

        /// <summary>
        /// &#8601;
        /// </summary>
        Southwest,

        /// <summary>
        /// &#8592;
        /// </summary>
        West
    }
}

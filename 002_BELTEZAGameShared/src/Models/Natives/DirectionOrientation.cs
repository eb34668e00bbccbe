namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Describes the cardinal directions that a MewDirectionalSprite supports.
    /// </summary>
    public enum DirectionOrientation
    {
        /// <summary>
        /// The Direction is not readjusted when the Camera turns.
        /// </summary>
        None = 1,

        /// <summary>
        /// The Direction is readjusted, as necessary, between FacingRight and FacingLeft when the Camera turns.
        /// </summary>
        Sideways = 2,

        /// <summary>
        /// The Direction is readjusted between North, East, South, and West when the Camera turns.
        /// </summary>
        Cardinal = 4,

        /// <summary>
        /// The Direction is readjusted between North, Northeast, East, Southeast, South, Southwest, West, and Northwest when the Camera turns.
        /// </summary>
        ComplexCardinal = 8,

        /// <summary>
        /// The sheet holds sixteen directions, from West round through North to West-northwest.
        /// </summary>
        W_WSW_SW_SSW_S_SSE_SE_ESE_E_ENE_NE_NNE_N_NNW_NW_WNW = 16
    }
}

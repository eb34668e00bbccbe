namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// All supported different shapes a tile might take
    /// </summary>
    public enum TileShape
    {
        /// <summary>
        /// A flat gameplay shape
        /// </summary>
        Flat,
        /// <summary>
        /// A cube gameplay shape
        /// </summary>
        Cube,
        /// <summary>
        /// A elevated in the northwest corner ramp
        /// </summary>
        NorthwestRamp,
        /// <summary>
        /// A elevated in the north ramp
        /// </summary>
        NorthRamp,
        /// <summary>
        /// A elevated in the northeast corner ramp
        /// </summary>
        NortheastRamp,
        /// <summary>
        /// A elevated in the east ramp
        /// </summary>
        EastRamp,
        /// <summary>
        /// A elevated in the southeast corner ramp
        /// </summary>
        SoutheastRamp,
        /// <summary>
        /// A elevated in the south ramp
        /// </summary>
        SouthRamp,
        /// <summary>
        /// A elevated in the southwest corner ramp
        /// </summary>
        SouthwestRamp,
        /// <summary>
        /// A elevated in the west ramp
        /// </summary>
        WestRamp,
        /// <summary>
        /// A elevated in the northwest edge tile
        /// </summary>
        NorthwestEdge,
        /// <summary>
        /// A elevated in the northeast edge tile
        /// </summary>
        NortheastEdge,
        /// <summary>
        /// A elevated in the southeast edge tile
        /// </summary>
        SoutheastEdge,
        /// <summary>
        /// A elevated in the southwest edge tile
        /// </summary>
        SouthwestEdge,
        /// <summary>
        /// An indoor (or mountain top) tile where the elevated corner is in the northwest corner
        /// </summary>
        NorthwestInterior,
        /// <summary>
        /// An indoor (or mountain top) tile where the elevated corner is in the northeast corner
        /// </summary>
        NortheastInterior,
        /// <summary>
        /// An indoor (or mountain top) tile where the elevated corner is in the southeast corner
        /// </summary>
        SoutheastInterior,
        /// <summary>
        /// An indoor (or mountain top) tile where the elevated corner is in the southwest corner
        /// </summary>
        SouthwestInterior,
        /// <summary>
        /// A tile with a single northwest step elevated
        /// </summary>
        NorthwestStairSteps,
        /// <summary>
        /// A tile with a single north step elevated
        /// </summary>
        NorthStairSteps,
        /// <summary>
        /// A tile with a single northeast step elevated
        /// </summary>
        NortheastStairSteps,
        /// <summary>
        /// A tile with a single east step elevated
        /// </summary>
        EastStairSteps,
        /// <summary>
        /// A tile with a single southeast step elevated
        /// </summary>
        SoutheastStairSteps,
        /// <summary>
        /// A tile with a single south step elevated
        /// </summary>
        SouthStairSteps,
        /// <summary>
        /// A tile with a single southwest step elevated
        /// </summary>
        SouthwestStairSteps,
        /// <summary>
        /// A tile with a single west step elevated
        /// </summary>
        WestStairSteps,
    }
}

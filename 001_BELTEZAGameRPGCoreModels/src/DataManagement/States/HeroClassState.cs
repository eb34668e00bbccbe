namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines the class state for a hero
    /// </summary>
    public class HeroClassState
    {
        /// <summary>
        /// Gets or sets the growth
        /// </summary>
        public int Growth { get; set; }

        /// <summary>
        /// Gets or sets the rank
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// Gets or sets the reference index
        /// </summary>
        public int ReferenceIndex { get; set; }
    }
}

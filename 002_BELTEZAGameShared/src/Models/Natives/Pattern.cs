namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Base of the animation patterns that advance with time.
    /// </summary>
    public class Pattern
    {
        #region Properties

        /// <summary>
        /// Gets or sets whether the pattern starts over after its end; otherwise it stops there.
        /// </summary>
        public bool IsRecycling { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Advances the pattern by <paramref name="interval"/>; the base pattern has nothing to advance.
        /// </summary>
        public virtual void Update(TimeSpan interval)
        {
        }

        #endregion
    }
}

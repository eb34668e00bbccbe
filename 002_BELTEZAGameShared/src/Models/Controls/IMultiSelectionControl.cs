namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides ability to select all or random options.
    /// </summary>
    public interface IMultiSelectionControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets whether cursor should select all options of a list.
        /// </summary>
        bool AllSelected { get; set; }

        /// <summary>
        /// Gets or sets whether cursor should select from a list at random.
        /// </summary>
        bool RandomSelected { get; set; }
        #endregion Properties
    }
}

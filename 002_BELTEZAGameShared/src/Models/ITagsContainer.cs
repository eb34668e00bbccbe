using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models
{
    /// <summary>
    /// Enables/provides access to tags.
    /// </summary>
    public interface ITagsContainer
    {
        #region Properties

        /// <summary>
        /// Gets or sets tags.
        /// </summary>
        Tags Tags { get; set; }

        #endregion Properties
    }
}

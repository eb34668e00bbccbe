using System;

namespace BELTEZA.Game.Shared.Models
{
    /// <summary>
    /// Carries a Guid identity; it is settable, so uniqueness depends on whoever assigns it.
    /// </summary>
    public interface IUniqueID
    {
        #region Properties

        /// <summary>
        /// <para>Gets or sets globally unique identifier.</para>
        /// </summary>
        Guid UniqueID { get; set; }

        #endregion Properties
    }
}

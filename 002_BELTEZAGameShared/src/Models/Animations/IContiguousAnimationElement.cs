using System;

namespace BELTEZA.Game.Shared.Models.Animations
{
    /// <summary>
    /// Describes a generic animation element where a given value can be interpolated to a given weight measurement.
    /// </summary>
    public interface IContiguousAnimationElement
    {
        #region Properties

        /// <summary>
        /// <para>Duration that element is associated with.</para>
        /// </summary>
        TimeSpan Duration { get; set; }

        #endregion Properties
    }
}

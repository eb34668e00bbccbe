namespace BELTEZA.Game.Shared.Models.Controls
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// <inheritdoc cref="IComparer"/>
    /// </summary>
    /// <seealso cref="IComparer" />
    public class SortedSelectableItemYComparison : IComparer<ISelectableItem>
    {
        /// <summary>
        /// Gets the only instance of <see cref="SortedSelectableItemYComparison"/>.
        /// </summary>
        public static SortedSelectableItemYComparison Instance { get; } = new SortedSelectableItemYComparison();

        /// <summary>
        /// <inheritdoc cref="IComparer.Compare(object, object)"/>
        /// </summary>
        public int Compare(ISelectableItem x, ISelectableItem y) => x.Y.CompareTo(y.Y);
    }
}

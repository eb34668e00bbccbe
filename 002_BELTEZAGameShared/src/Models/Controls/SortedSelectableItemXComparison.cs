namespace BELTEZA.Game.Shared.Models.Controls
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// <inheritdoc cref="IComparer"/>
    /// </summary>
    /// <seealso cref="IComparer" />
    public class SortedSelectableItemXComparison : IComparer<ISelectableItem>
    {
        /// <summary>
        /// Gets the only instance of <see cref="SortedSelectableItemXComparison"/>.
        /// </summary>
        public static SortedSelectableItemXComparison Instance { get; } = new SortedSelectableItemXComparison();

        /// <summary>
        /// <inheritdoc cref="IComparer.Compare(object, object)"/>
        /// </summary>
        public int Compare(ISelectableItem x, ISelectableItem y) => x.X.CompareTo(y.X);
    }
}

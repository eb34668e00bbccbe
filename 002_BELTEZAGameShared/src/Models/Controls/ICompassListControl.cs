namespace BELTEZA.Game.Shared.Models.Controls
{
    using BELTEZA.Game.Shared.Models.Natives;

    /// <summary>
    /// Provides an instance of <see cref="IBaseListControl"/> that applies a "comapss" like layout to instances of <see cref="ISelectableItem"/> contained in <see cref="IContextualControl.Context"/>.
    /// </summary>
    public interface ICompassListControl : IBaseListControl
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not the key must be held to maintain selection.
        /// </summary>
        /// <value><c>true</c> if the key must be held to maintain selection; otherwise, <c>false</c>.</value>
        /// <remarks>When true, held key input will not be necessary to maintain selection.</remarks>
        bool RequireKeyHoldToMaintainSelection
        {
            // When true, the selection returns to the centre item as soon as directional input
            // stops.
            get;
            set;
        }

        /// <summary>
        /// Gets the maximum number of items supported in a compass layout.
        /// </summary>
        public const int MaximumItems = 9;

        /// <summary>
        /// Converts the direction into a matching index for <see cref="IBaseListControl.Items"/>.
        /// </summary>
        /// <remarks>Primarily for configuring positioning.</remarks>
        /// <param name="direction">The directional index to convert into an item index.</param>
        /// <returns>The converted cardinal direction as an item index.</returns>
        static int ConvertDirectionToItemIndex(CardinalDirection direction) => (int)direction + 1;
    }
}

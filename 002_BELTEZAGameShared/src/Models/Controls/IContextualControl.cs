using BELTEZA.Game.Shared.Models.Natives;

using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides control with context identifiable.
    /// </summary>
    public interface IContextualControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets reference context provided by user.
        /// </summary>
        object Context { get; set; }

        /// <summary>
        /// Gets or sets filter parameters.
        /// </summary>
        IReadOnlyList<FilterGroup> Filters { get; set; }

        /// <summary>
        /// Gets or sets whether control is operating on Application State as its Context.
        /// <para>When true, context provided by user should not be used as all properties are overridden during Load and Render calls.</para>
        /// </summary>
        bool IsLinkedToSelectionContext { get; set; }

        /// <summary>
        /// Gets or sets whether control is operating on User Interface State as its Context.
        /// <para>When true, context provided by user should not be used as all properties are overridden during Load and Render calls.</para>
        /// </summary>
        bool IsLinkedToUserInterfaceContext { get; set; }

        /// <summary>
        /// Gets or sets template instructions.
        /// </summary>
        string TemplatedValue { get; set; }

        #endregion Properties
    }
}

using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;

using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides ability to display multiple controls held within another control.
    /// </summary>
    public interface ICompositeControl : IDisposable, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// Gets total bounded area recognized at last render cycle, taking into account multiple controls.
        /// </summary>
        Rectangle2D ActualArea { get; }

        /// <summary>
        /// Gets or sets control hierarchy.
        /// </summary>
        IReadOnlyList<IControl> Controls { get; set; }

        #endregion Properties
    }
}

using BELTEZA.Game.Shared.Core;
using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides control with callbacks to be utilized by users.
    /// </summary>
    public interface ICallbackControl : IControl, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// Gets or sets identifier for callback behavior.
        /// </summary>
        string CallbackIdentifier { get; set; }

        /// <summary>
        /// Gets or sets callback to be executed during rendering.
        /// </summary>
        Action RenderCallback { get; set; }

        /// <summary>
        /// Gets or sets callback to be executed during updating.
        /// </summary>
        Action<TimeSpan, TimeSpan> UpdateCallback { get; set; }
        #endregion Properties
    }
}

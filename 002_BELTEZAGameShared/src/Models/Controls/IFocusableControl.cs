using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Describes a control that can be focused.
    /// </summary>
    public interface IFocusableControl : IControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets callback to invoke when control is focused (becomes active).
        /// </summary>
        Action<IUserInterface> FocusCallback { get; set; }

        /// <summary>
        /// Gets or sets whether control is focused.
        /// </summary>
        bool IsFocused { get; set; }

        /// <summary>
        /// Gets currently selected context, if any.
        /// </summary>
        object SelectedContext { get; }

        /// <summary>
        /// Gets or sets callback to invoke when control is no longer focused (stops being active).
        /// </summary>
        Action<IUserInterface> UnfocusCallback { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Resets control.</para>
        /// <para>Invoked when user requests menu exists.</para>
        /// </summary>
        void ResetSelection();

        #endregion Methods
    }
}

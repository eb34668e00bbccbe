/*
 * Tracks focus among controls with a stack. PushFocus takes a Guid and PopFocus takes no argument,
 * while FocusedControl and SelectedContext are read-only.
 */
using System.Collections.Generic;
using System;
using BELTEZA.Game.Shared.Models.Controls;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    public interface IFocusable
    {
        #region Instance Properties
        IFocusableControl FocusedControl { get; }
        Stack<IFocusableControl> FocusStack { get; }
        object SelectedContext { get; }
        #endregion

        #region Instance Methods
        void PopFocus();
        void PushFocus(Guid id);
        #endregion
    }
}

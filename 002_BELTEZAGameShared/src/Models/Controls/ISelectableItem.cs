using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.UserInterfaces;

using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables representation and access to an item.
    /// </summary>
    public interface ISelectableItem : IControl, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// <para>Gets actual height of item as parsed by view engine logic.</para>
        /// </summary>
        int ActualHeight { get; }

        /// <summary>
        /// <para>Gets actual width of item as parsed by view engine logic.</para>
        /// </summary>
        int ActualWidth { get; }

        /// <summary>
        /// <para>Gets or sets callback to invoke when control is selectable.</para>
        /// </summary>
        Func<IUserInterface, bool> CanSelectCallback { get; set; }

        /// <summary>
        /// Gets or sets item content view.
        /// </summary>
        ICompositeControl Content { get; set; }

        /// <summary>
        /// Gets or sets context object.
        /// </summary>
        object Context { get; set; }

        /// <summary>
        /// Gets disabled effect.
        /// </summary>
        IControlEffect DisabledEffect { get; }

        /// <summary>
        /// Gets or sets whether item is selected.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets callback to invoke when control is focused (becomes active).
        /// </summary>
        Action<IUserInterface> FocusCallback { get; set; }

        /// <summary>
        /// Gets or sets whether parent container should be refreshed.
        /// </summary>
        Action RefreshParent { get; set; }

        /// <summary>
        /// Gets or sets callback to invoke when control is selected.
        /// </summary>
        Action<IUserInterface> SelectCallback { get; set; }

        /// <summary>
        /// Gets or sets callback to invoke when control is no longer focused (stops being active).
        /// </summary>
        Action<IUserInterface> UnfocusCallback { get; set; }
        #endregion Properties
    }
}

using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables representation and access to an item.
    /// </summary>
    public interface IBaseListControl : IContextualControl, IMultiSelectionControl, IFocusableControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets whether cursor should be animated when control is not focused.
        /// </summary>
        bool AnimateCursorWhenUnfocused { get; set; }

        /// <summary>
        /// Gets or sets the cursor color mask.
        /// </summary>
        Color CursorColorMask { get; set; }

        /// <summary>
        /// Gets or sets whether cursor should resize to contents when rendered.
        /// </summary>
        bool CursorFitsContents { get; set; }

        /// <summary>
        /// Gets or sets the cursor image.
        /// </summary>
        TextureResource CursorImage { get; }

        /// <summary>
        /// Gets or sets the cursor margin.
        /// </summary>
        int CursorMaskMargin { get; set; }

        /// <summary>
        /// Gets or sets the scaling strategy for mask.
        /// </summary>
        SkinStrategy CursorMaskStrategy { get; set; }

        /// <summary>
        /// Gets or sets the screen position of cursor.
        /// </summary>
        Point2D CursorOffset { get; set; }

        /// <summary>
        /// Gets or sets the cursor image as a sprite pattern, y coordinate determines row; x coordinate determines column indicated by row;
        /// </summary>
        SpritePattern CursorPattern { get; set; }

        /// <summary>
        /// Gets or sets the cursor type.
        /// </summary>
        CursorType CursorType { get; set; }

        /// <summary>
        /// <para>Gets or sets buzzer sound effect played when user interaction that performs an operation occurs unsuccessfully.</para>
        /// <para>Defaults to Cursor Cancel.</para>
        /// </summary>
        Sound CursorBuzzerSoundEffect { get; set; }

        /// <summary>
        /// <para>Gets or sets the confirmation sound effect.</para>
        /// <para>Defaults to Cursor Confirm.</para>
        /// </summary>
        Sound CursorConfirmSoundEffect { get; set; }

        /// <summary>
        /// <para>Gets or sets the movement sound effect.</para>
        /// <para>Defaults to Cursor Move.</para>
        /// </summary>
        Sound CursorMovementSoundEffect { get; set; }

        /// <summary>
        /// Gets or sets custom context for selected item.
        /// </summary>
        string CustomContext { get; set; }

        /// <summary>
        /// Gets or sets whether to hide cursor when control is not focused.
        /// </summary>
        bool HideCursorWhenUnfocused { get; set; }

        /// <summary>
        /// Gets or sets whether to hide this control when control is not focused.
        /// </summary>
        bool HideWhenUnfocused { get; set; }

        /// <summary>
        /// Gets or sets whether interactions should moved to beginning of item list during or after last item selection.
        /// </summary>
        bool InteractionLoops { get; set; }

        /// <summary>
        /// Gets or sets whether cursor should rendered behind the graphical representation of an item.
        /// </summary>
        bool IsRenderingCursorBehindItem { get; set; }

        /// <summary>
        /// Gets or sets whether user selection changes should be disallowed.
        /// </summary>
        bool IsSelectionFrozen { get; set; }

        /// <summary>
        /// Gets whether a selection is valid.
        /// </summary>
        bool IsSelectionValid { get; }

        /// <summary>
        /// Gets list items.
        /// </summary>
        System.Collections.Generic.List<ISelectableItem> Items { get; }

        /// <summary>
        /// Gets or sets template object from which each individual, flat item is presented in list construct.
        /// </summary>
        Func<object, ISelectableItem> ItemTemplate { get; set; }

        /// <summary>
        /// Gets or sets the orientation of cursor.
        /// </summary>
        Orientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the index of selected item.
        /// </summary>
        int SelectedItemIndex { get; set; }

        /// <summary>
        /// Gets or sets whether default cursor sounds should be used.
        /// </summary>
        bool UseDefaultCursorSounds { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Rearranges items in collection to follow list template when present.
        /// </summary>
        void RearrangeItems();

        #endregion Methods
    }
}

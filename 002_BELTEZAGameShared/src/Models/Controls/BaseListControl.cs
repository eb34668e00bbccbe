/*
 * Lists selectable items inside a rectangular area, draws a cursor over the chosen one and turns
 * confirm and directional input into selection changes, callbacks and sounds. Items are either
 * built by ItemTemplate from Context in GenerateItems, or supplied directly and only given new
 * contexts in OnContextChanged. That context can be narrowed to one property by CustomContext and
 * filtered by Filters. RearrangeItems lays the items out in rows or columns. ResolveMovement finds
 * a neighbor by comparing item positions, scrolls every item with ShiftItemPositions so the target
 * fits, then sets SelectedItemIndex. The SelectedItemIndex and IsFocused setters run item focus
 * callbacks and pass the selected context to the topmost registered user interface, so selection
 * should change through them rather than the backing field.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Defines an interactable UI control that lists other UI controls.
    /// </summary>
    public abstract class BaseListControl : ContextualControl, IBaseListControl
    {
        #region Private Variables
        /// <summary>
        /// Defines whether or not all items are selected by the cursor.
        /// </summary>
        private bool allSelected = false;

        /// <summary>
        /// Defines whether or not the cursor is animated when this user interface is unfocused.
        /// </summary>
        private bool animateCursorWhenUnfocused = false;

        /// <summary>
        /// Defines whether or not this user interface is focused. Focused UIs are considered active by the cursor.
        /// </summary>
        private bool isFocused = false;

        /// <summary>
        /// Defines whether or not the cursor will be hidden when this control is unfocused.
        /// </summary>
        private bool hideCursorWhenUnfocused = false;

        /// <summary>
        /// Defines whether or not this entire control is hidden when unfocused.
        /// </summary>
        private bool hideWhenUnfocused = false;

        /// <summary>
        /// Defines whether or not the cursor sprite is rendered behind the current item.
        /// </summary>
        private bool isRenderingCursorBehindItem = false;

        /// <summary>
        /// Defines whether or not item selection is frozen.
        /// </summary>
        private bool isSelectionFrozen = false;

        /// <summary>
        /// Defines whether or not the item that the cursor selected will be random.
        /// </summary>
        private bool randomSelected = false;

        /// <summary>
        /// Defines the index of the selected item.
        /// </summary>
        private int selectedItemIndex = -1;

        /// <summary>
        /// Defines whether or not to use the default menu SFX.
        /// </summary>
        private bool useDefaultCursorSounds = true;
        #endregion

        #region Public Properties
        /// <summary>
        /// Defines whether or not all items are selected by the cursor.
        /// </summary>
        public bool AllSelected
        {
            get => allSelected;
            // UpdateProperty is the shared setter for the plain properties here. Its bool result
            // is used by the sound and focus setters below, which only do their extra work when it
            // returns true.
            set => this.UpdateProperty(ref allSelected, value);
        }

        /// <summary>
        /// Defines whether or not the cursor is animated when this user interface is unfocused.
        /// </summary>
        public bool AnimateCursorWhenUnfocused
        {
            get => animateCursorWhenUnfocused;
            set => this.UpdateProperty(ref animateCursorWhenUnfocused, value);
        }

        /// <summary>
        /// Defines the cursor image.
        /// </summary>
        public TextureResource CursorImage { get; } = new TextureResource();

        /// <summary>
        /// Defines the color mask of the cursor.
        /// </summary>
        public Color CursorColorMask
        {
            get => cursorColorMask;
            set => this.UpdateProperty(ref cursorColorMask, value);
        }
        /// <summary>
        /// Passed unchanged as the color argument to every cursor draw call in RenderCursor.
        /// </summary>
        private Color cursorColorMask;

        /// <summary>
        /// Defines whether or not the cursor fits around the contents of the current item.
        /// </summary>
        public bool CursorFitsContents
        {
            get => cursorFitsContents;
            set => this.UpdateProperty(ref cursorFitsContents, value);
        }
        /// <summary>
        /// When true, RenderCursor measures the cursor from item.Content.ActualArea instead of the
        /// item's own X, Y, Width and Height.
        /// </summary>
        private bool cursorFitsContents;

        /// <summary>
        /// Defines the cursor mask margin.
        /// </summary>
        public int CursorMaskMargin
        {
            get => cursorMaskMargin;
            set => this.UpdateProperty(ref cursorMaskMargin, value);
        }
        /// <summary>
        /// Added on every side for the Mask cursor. With margin 4, an item at (10,20) sized 50x16
        /// gets a cursor rectangle at (6,16) sized 58x24.
        /// </summary>
        private int cursorMaskMargin;

        /// <summary>
        /// Defines the strategy to use when rendering the cursor as a Mask cursor type.
        /// </summary>
        public SkinStrategy CursorMaskStrategy
        {
            get => cursorMaskStrategy;
            set => this.UpdateProperty(ref cursorMaskStrategy, value);
        }
        /// <summary>
        /// Only Component switches drawing to DrawBorder, and only for the Mask type. Every other
        /// combination uses a plain Draw.
        /// </summary>
        private SkinStrategy cursorMaskStrategy;

        /// <summary>
        /// Defines the cursor offset.
        /// </summary>
        public Point2D CursorOffset
        {
            get => cursorOffset;
            set => this.UpdateProperty(ref cursorOffset, value);
        }
        /// <summary>
        /// Added to the computed position of each pointer cursor type. The Mask type ignores it.
        /// </summary>
        private Point2D cursorOffset;

        /// <summary>
        /// Defines the cursor pattern.
        /// </summary>
        public SpritePattern CursorPattern
        {
            get => cursorPattern;
            set => this.UpdateProperty(ref cursorPattern, value);
        }
        /// <summary>
        /// Supplies CurrentFrame, used as the source and size for pointer cursors. RenderCursor
        /// draws nothing while it is null, and Update advances it only while focused or when
        /// AnimateCursorWhenUnfocused is set.
        /// </summary>
        private SpritePattern cursorPattern;

        /// <summary>
        /// Defines the cursor type.
        /// </summary>
        public CursorType CursorType
        {
            get => cursorType;
            set => this.UpdateProperty(ref cursorType, value);
        }
        /// <summary>
        /// None suppresses the cursor. A value with no case in RenderCursor's switch draws into a
        /// default rectangle.
        /// </summary>
        private CursorType cursorType;

        /// <summary>
        /// Defines the buzzer sound effect to play when the cursor buzzes.
        /// </summary>
        public Sound CursorBuzzerSoundEffect
        {
            get => cursorBuzzerSoundEffect;
            set
            {
                // The wrapping resource is rebuilt only when the sound changes. The previous
                // resource is disposed first so a replaced one is released, and Dispose releases
                // the last one.
                if (this.UpdateProperty(ref cursorBuzzerSoundEffect, value))
                {
                    CursorBuzzerSoundEffectResource?.Dispose();
                    CursorBuzzerSoundEffectResource = new SoundEffectResource(CursorBuzzerSoundEffect);
                }
            }
        }
        private Sound cursorBuzzerSoundEffect;
        /// <summary>
        /// Only used when UseDefaultCursorSounds is false. It stays null until a sound is assigned,
        /// which leaves the buzzer branch silent.
        /// </summary>
        private SoundEffectResource CursorBuzzerSoundEffectResource { get; set; }

        /// <summary>
        /// Defines the confirm sound effect to play when the cursor confirms.
        /// </summary>
        public Sound CursorConfirmSoundEffect
        {
            get => cursorConfirmSoundEffect;
            set
            {
                // Same rebuild rule as the buzzer: old resource disposed, new one wrapped, only on
                // a real change.
                if (this.UpdateProperty(ref cursorConfirmSoundEffect, value))
                {
                    CursorConfirmSoundEffectResource?.Dispose();
                    CursorConfirmSoundEffectResource = new SoundEffectResource(CursorConfirmSoundEffect);
                }
            }
        }
        private Sound cursorConfirmSoundEffect;
        /// <summary>
        /// Played after a successful confirm when default sounds are off; silent while null.
        /// </summary>
        private SoundEffectResource CursorConfirmSoundEffectResource { get; set; }

        /// <summary>
        /// Defines the movement sound effect to play when the cursor moves.
        /// </summary>
        public Sound CursorMovementSoundEffect
        {
            get => cursorMovementSoundEffect;
            set
            {
                // Same rebuild rule as the other two sounds.
                if (this.UpdateProperty(ref cursorMovementSoundEffect, value))
                {
                    CursorMovementSoundEffectResource?.Dispose();
                    CursorMovementSoundEffectResource = new SoundEffectResource(CursorMovementSoundEffect);
                }
            }
        }
        private Sound cursorMovementSoundEffect;
        /// <summary>
        /// Played after a successful cursor move when default sounds are off; silent while null.
        /// </summary>
        private SoundEffectResource CursorMovementSoundEffectResource { get; set; }

        /// <summary>
        /// Defines the custom context to use when generating items for this collection.
        /// </summary>
        public string CustomContext
        {
            get => customContext;
            set => this.UpdateProperty(ref customContext, value);
        }
        /// <summary>
        /// Matched by exact name against the public properties of Context's runtime type in
        /// GenerateItems. If no name matches, the whole Context is used instead.
        /// </summary>
        private string customContext;

        /// <summary>
        /// Defines a callback that is invoked when this UI is focused.
        /// </summary>
        public Action<IUserInterface> FocusCallback { get; set; }

        /// <summary>
        /// Defines whether or not the cursor will be hidden when this control is unfocused.
        /// </summary>
        public bool HideCursorWhenUnfocused
        {
            get => hideCursorWhenUnfocused;
            set => this.UpdateProperty(ref hideCursorWhenUnfocused, value);
        }

        /// <summary>
        /// Defines whether or not this entire control is hidden when unfocused.
        /// </summary>
        public bool HideWhenUnfocused
        {
            get => hideWhenUnfocused;
            set => this.UpdateProperty(ref hideWhenUnfocused, value);
        }

        /// <summary>
        /// Defines whether or not the cursor loops around endpoints when interacted outside of a control.
        /// </summary>
        public bool InteractionLoops
        {
            get => interactionLoops;
            set => this.UpdateProperty(ref interactionLoops, value);
        }
        /// <summary>
        /// Consulted only when no item exists in the pressed direction. The wrap target then
        /// depends on Orientation, as traced in the two movement helpers.
        /// </summary>
        private bool interactionLoops;

        /// <summary>
        /// Defines whether or not this user interface is focused. Focused UIs are considered active by the cursor.
        ///
        /// If focused, then items within this list control that subscribe to focus callbacks are invoked.
        /// </summary>
        public bool IsFocused
        {
            get => isFocused;
            set
            {
                // Focus side effects run only on an actual change, so assigning the same value
                // again fires no callbacks.
                if (this.UpdateProperty(ref isFocused, value))
                {
                    // The last entry of RegisteredUserInterfaces is treated as the active one and
                    // receives the selected context. The count check avoids indexing an empty
                    // list.
                    if (IsFocused && SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count)
                    {
                        if (GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count > 0)
                        {
                            GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count - 1].SetLinkedContext(SelectedContext);
                        }
                    }

                    // Only the selected item is told about the focus change, and only when a
                    // Container exists to pass to its callback.
                    if (IsSelectionValid && Container != null)
                    {
                        if (IsFocused)
                        {
                            Items[SelectedItemIndex]?.FocusCallback(Container);
                        }
                        else
                        {
                            Items[SelectedItemIndex]?.UnfocusCallback(Container);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Defines whether or not the cursor sprite is rendered behind the current item.
        /// </summary>
        public bool IsRenderingCursorBehindItem
        {
            get => isRenderingCursorBehindItem;
            set => this.UpdateProperty(ref isRenderingCursorBehindItem, value);
        }

        /// <summary>
        /// Defines whether or not item selection is frozen.
        /// </summary>
        public bool IsSelectionFrozen
        {
            get => isSelectionFrozen;
            // While frozen, UpdateInteractions ignores directional input but still handles
            // confirm.
            set => this.UpdateProperty(ref isSelectionFrozen, value);
        }

        /// <summary>
        /// Defines whether or not the item selection is valid.
        /// </summary>
        public bool IsSelectionValid => SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count;

        /// <summary>
        /// Defines the items contained within this collection.
        /// </summary>
        public List<ISelectableItem> Items { get; } = new List<ISelectableItem>();

        /// <summary>
        /// Defines the template to use when generating items.
        /// </summary>
        public Func<object, ISelectableItem> ItemTemplate { get; set; }

        /// <summary>
        /// Defines the orientation to use when rearranging controls.
        /// </summary>
        public Orientation Orientation
        {
            get => orientation;
            set => this.UpdateProperty(ref orientation, value);
        }
        /// <summary>
        /// Horizontal fills rows left to right and wraps down, while vertical fills columns top to
        /// bottom and wraps right. The value also picks the wrap mode used by the movement helpers
        /// when InteractionLoops is set.
        /// </summary>
        private Orientation orientation;

        /// <summary>
        /// Defines whether or not the item that the cursor selected will be random.
        /// </summary>
        public bool RandomSelected
        {
            get => randomSelected;
            set => this.UpdateProperty(ref randomSelected, value);
        }

        /// <summary>
        /// Defines the selected context of the item the cursor is pointing to.
        /// </summary>
        public object SelectedContext => IsSelectionValid ? Items[SelectedItemIndex].Context : null;

        /// <summary>
        /// Defines the index of the selected item.
        /// </summary>
        public int SelectedItemIndex
        {
            get => selectedItemIndex;
            set
            {
                // Assigning the current value does nothing at all, including the clamping and flag
                // updates below.
                if (selectedItemIndex != value)
                {
                    // The outgoing item is unfocused while the old index is still stored, before
                    // the field changes.
                    if (IsSelectionValid && Container != null && IsFocused)
                    {
                        //Unfocus the original control.
                        Items[SelectedItemIndex]?.UnfocusCallback(Container);
                    }

                    //Update the selection.
                    selectedItemIndex = value;

                    // IsSelectionValid here tests the unclamped new value, so assigning -1 or
                    // Items.Count fires no focus callback even though the index is clamped below.
                    if (IsSelectionValid && Container != null && IsFocused)
                    {
                        //Focus on the new control.
                        Items[SelectedItemIndex]?.FocusCallback(Container);
                    }

                    // A negative value always stores 0, and a value at or past the end stores
                    // Items.Count - 1. With 3 items, assigning 7 stores 2 and -1 stores 0. With no
                    // items, a non-negative value stores -1.
                    if (selectedItemIndex < 0)
                    {
                        selectedItemIndex = 0;
                    }
                    else if (selectedItemIndex >= Items.Count)
                    {
                        //Clamp the selected item index to the end of the item list.
                        selectedItemIndex = Items.Count - 1;
                    }

                    // Every item's IsSelected flag is recomputed so only the stored index is
                    // marked. Null entries are skipped.
                    for (int i = 0; i < Items.Count; ++i)
                    {
                        Items[i]?.IsSelected = (i == selectedItemIndex);
                    }

                    // The active user interface learns the new context only while this list is
                    // focused.
                    if (IsFocused)
                    {
                        if (GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count > 0)
                        {
                            GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count - 1].SetLinkedContext(SelectedContext);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Defines a callback that is invoked when this UI is unfocused.
        /// </summary>
        public Action<IUserInterface> UnfocusCallback { get; set; }

        /// <summary>
        /// Defines whether or not to use the default menu SFX.
        /// </summary>
        public bool UseDefaultCursorSounds
        {
            // When true, the audio agent's built-in confirm, buzzer and cursor sounds play and the
            // custom sound resources are ignored.
            get => useDefaultCursorSounds;
            set => this.UpdateProperty(ref useDefaultCursorSounds, value);
        }
        #endregion

        #region Public Methods
        /// <inheritdoc/>
        public override void Dispose()
        {
            // Base disposal runs first. The three sound resources are created by this control's
            // setters and released here.
            base.Dispose();

            CursorBuzzerSoundEffectResource?.Dispose();
            CursorConfirmSoundEffectResource?.Dispose();
            CursorMovementSoundEffectResource?.Dispose();
        }

        /// <inheritdoc/>
        public override IControl FindControl(Guid uniqueID)
        {
            // Items are searched before the base lookup, so a control found inside an item is
            // returned first; a compass list leaves its unused directions null.
            foreach (ISelectableItem item in Items)
            {
                IControl foundControl = item?.FindControl(uniqueID);

                if (foundControl != null)
                {
                    return foundControl;
                }
            }

            return base.FindControl(uniqueID);
        }

        /// <summary>
        /// Rearranges items based on the assigned alignment.
        /// </summary>
        public virtual void RearrangeItems()
        {
            // An empty list has nothing to place.
            if (Items.Count > 0)
            {
                // Every step advances by the first item's width and height, so items are laid out
                // as if uniform in size. Only the margins come from each item.
                int xMax = Items[0].Width;
                int yHeight = Items[0].Height;

                // Placement starts at the control's top-left corner.
                int posX = X;
                int posY = Y;

                foreach (ISelectableItem item in Items)
                {
                    item.X = posX;
                    item.Y = posY;

                    // Child controls are offset with += rather than assigned, so their existing
                    // coordinates act as relative to the item and become absolute. Another call on
                    // the same items adds the offset again.
                    item.Content.Controls.ForEach(i =>
                    {
                        i.X += posX + item.Margin.Left + i.Margin.Left;
                        i.Y += posY + item.Margin.Top + i.Margin.Top;
                    });

                    // Example with X=0, Width=100 and items 30 wide with no margins: items go at
                    // 0, 30 and 60. posX then reaches 90, and 90+30=120 exceeds 100, so the fourth
                    // item wraps to x 0 on the next row.
                    if (Orientation == Orientation.Horizontal)
                    {
                        posX += xMax + item.Margin.Left + item.Margin.Right;
                        if (posX + xMax + item.Margin.Left + item.Margin.Right > X + Width)
                        {
                            posX = X;
                            posY += yHeight + item.Margin.Top + item.Margin.Bottom;
                        }
                    }
                    else
                    {
                        // Vertical mirrors this: items stack downward, and a new column starts at
                        // Y once the next item would pass the bottom edge.
                        posY += yHeight + item.Margin.Top + item.Margin.Bottom;
                        if (posY + yHeight + item.Margin.Top + item.Margin.Bottom > Y + Height)
                        {
                            posY = Y;
                            posX += xMax + item.Margin.Left + item.Margin.Right;
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void Refresh()
        {
            // Without a template there is nothing to regenerate, so directly supplied items are
            // left alone.
            if (ItemTemplate == null)
                return;

            // The first item's position before regeneration is kept so the scroll offset built up
            // by ResolveMovement survives. Freshly generated items start from the unscrolled
            // layout.
            bool hasExistingItems = Items.Count > 0;
            int x = Items.Count > 0 ? Items[0].X : 0;
            int y = Items.Count > 0 ? Items[0].Y : 0;

            GenerateItems();

            if (hasExistingItems && Items.Count > 0)
            {
                // x and y become the old minus the new first-item position. A scrolled first item
                // at (10,-40) regenerated at (10,20) gives a shift of (0,-60), which is reapplied
                // below.
                x -= Items[0].X;
                y -= Items[0].Y;
            }

            // A shrunk list pulls the selection to its last item. With an empty list the requested
            // -1 is clamped by the setter to 0.
            if (SelectedItemIndex >= Items.Count)
            {
                SelectedItemIndex = Items.Count - 1;
            }

            if (hasExistingItems)
            {
                // Skipped when the list was empty before, since there was no earlier offset to
                // restore.
                ShiftItemPositions(x, y);
            }
        }

        /// <inheritdoc/>
        public override void Render(IControlEffect effect = null)
        {
            if (!IsVisible)
                return;

            // This hides items and cursor alike, but Update keeps running for visible items.
            if (HideWhenUnfocused && !IsFocused)
                return;

            for (int i = 0; i < Items.Count; ++i)
            {
                // Items scrolled partly or fully outside the control's bounds are not drawn. See
                // IsItemVisible.
                if (IsItemVisible(Items[i]))
                {
                    // Drawing the cursor just before the selected item puts it under that item
                    // while staying above earlier items.
                    if (IsRenderingCursorBehindItem && SelectedItemIndex == i)
                    {
                        RenderCursor();
                    }

                    Items[i].Render(effect);
                }
            }

            // Otherwise the cursor is drawn last, on top of every item.
            if (!IsRenderingCursorBehindItem)
            {
                RenderCursor();
            }
        }

        /// <inheritdoc/>
        public void ResetSelection()
        {
            // Goes through the setter so callbacks and the linked context update. With no items
            // the requested -1 is clamped to 0 unless the index was already -1; IsSelectionValid
            // stays false either way.
            SelectedItemIndex = Items.Count > 0 ? 0 : -1;
        }

        /// <inheritdoc/>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (!IsVisible)
                return;

            // Only items inside the bounds are updated, the same test Render uses.
            for (int i = 0; i < Items.Count; ++i)
            {
                if (IsItemVisible(Items[i]))
                    Items[i].Update(interval, total);
            }

            // The cursor animation pauses while unfocused unless AnimateCursorWhenUnfocused is
            // set. Items keep updating either way.
            if (!AnimateCursorWhenUnfocused && !IsFocused)
                return;

            CursorPattern?.Update(interval);
        }

        /// <inheritdoc/>
        public override void UpdateInteractions(TimeSpan interval, TimeSpan total)
        {
            if (!IsVisible)
                return;

            // Confirm takes precedence, so directional input is not read in the same call when
            // confirm is pressed.
            if (GameAgent.Input.IsInputtingConfirm)
            {
                // An input cooldown is registered before acting. Each action in this class passes
                // its own value.
                GameAgent.Input.RegisterInputCooldown(-2);

                // Each check guards the index itself, so an empty list or out-of-range selection
                // yields false rather than an exception. CanSelectCallback must return exactly
                // true, a SelectCallback must exist, and the disabled effect must not report
                // active.
                bool isConfirmValid = SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count ? Items[SelectedItemIndex]?.CanSelectCallback(Container) == true : false;
                bool hasSelectCallback = SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count ? Items[SelectedItemIndex]?.SelectCallback != null : false;
                bool isItemDisabled = SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count ? Items[SelectedItemIndex]?.DisabledEffect.IsActive?.Invoke() == true : false;

                // Any failed check falls through to the buzzer branch.
                if (SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count && isConfirmValid && hasSelectCallback && !isItemDisabled)
                {
                    // The default confirm sound wins over a custom one. With defaults off and no
                    // custom resource, nothing plays.
                    if (UseDefaultCursorSounds)
                    {
                        GameAgent.Audio.PlayConfirm();
                    }
                    else if (CursorConfirmSoundEffectResource != null)
                    {
                        GameAgent.Audio.Play(CursorConfirmSoundEffectResource);
                    }

                    // The select callback receives Container, the same user interface that focus
                    // callbacks get.
                    Items[SelectedItemIndex]?.SelectCallback(Container);

                    //Check if the active list control is this.
                    if (GameAgent.SceneEngine.Current?.UserInterfaceController.RegisteredUserInterfaces.Count > 0 && Container == GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[^1])
                    {
                        // Regeneration after a select happens only when this list's container is
                        // the topmost registered user interface and both a template and a context
                        // exist. Refresh then rebuilds items from the context as it stands after
                        // the callback ran.
                        if (ItemTemplate != null && Context != null)
                        {
                            Refresh();
                        }
                    }
                }
                else
                {
                    // Played when confirm is refused, for example on a disabled item or an empty
                    // list.
                    if (UseDefaultCursorSounds)
                    {
                        GameAgent.Audio.PlayBuzzer();
                    }
                    else if (CursorBuzzerSoundEffectResource != null)
                    {
                        GameAgent.Audio.Play(CursorBuzzerSoundEffectResource);
                    }
                }
            }
            else if (Items.Count > 1 && !IsSelectionFrozen)
            {
                // Movement needs at least two items and an unfrozen selection. A false result
                // means no direction was pressed or no other item was found, and then no sound
                // plays.
                if (!ResolveMovement())
                    return;

                // Default cursor sound first; otherwise the custom movement resource, if any.
                if (UseDefaultCursorSounds)
                {
                    GameAgent.Audio.PlayCursor();
                }
                else if (CursorMovementSoundEffectResource != null)
                {
                    GameAgent.Audio.Play(CursorMovementSoundEffectResource);
                }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Generates items that belong in this list control.
        /// </summary>
        protected void GenerateItems()
        {
            // Starts from Context and switches to the value of the property named by
            // CustomContext, if one matches.
            object context = Context;
            if (Context != null && !string.IsNullOrEmpty(CustomContext))
            {
                // The first property with a matching name is read and the search stops.
                PropertyInfo[] props = Context.GetType().GetProperties();
                for (int i = 0; i < props.Length; ++i)
                {
                    if (props[i].Name == CustomContext)
                    {
                        context = props[i].GetValue(Context);
                        break;
                    }
                }
            }

            // In design mode the context is replaced by an array of ten null entries, so the
            // template is called ten times with null and must accept it.
            if (IsInDesignMode)
            {
                context = new object[10];
            }

            // Only a sequence of reference-type elements matches IEnumerable<object>, so a
            // List<int> or a null context goes to the single-item branch below.
            if (context is IEnumerable<object> contextCollection)
            {
                // An element is kept only if every FilterGroup accepts it, and checking stops at
                // the first rejection.
                if (Filters?.Count > 0)
                {
                    List<object> filteredContextCollection = new List<object>();

                    foreach (object innerContext in contextCollection)
                    {
                        bool areAllConditionsMet = true;
                        if (Filters != null)
                        {
                            for (int i = 0; i < Filters.Count; ++i)
                            {
                                FilterGroup filter = Filters[i];
                                if (!filter.AreConditionsMet(innerContext))
                                {
                                    areAllConditionsMet = false;
                                    break;
                                }
                            }
                        }

                        if (areAllConditionsMet)
                        {
                            filteredContextCollection.Add(innerContext);
                        }
                    }

                    // Later steps see only the filtered elements.
                    contextCollection = filteredContextCollection;
                }

                // Old items are disposed before being dropped, so template-built items are owned
                // by this list.
                Items.ForEach(i => i.Dispose());
                Items.Clear();

                foreach (object innerContext in contextCollection)
                {
                    // A disabled item whose disabled effect is not visible is left out. Disabled
                    // but visible items are added and later refused on confirm.
                    ISelectableItem item = ItemTemplate(innerContext);

                    if (item.DisabledEffect.IsActive?.Invoke() == true && !item.DisabledEffect.IsVisible)
                        continue;

                    Items.Add(item);
                }

                // Layout runs on every regeneration, so new items get positions starting from the
                // control's top-left corner.
                RearrangeItems();
            }
            else
            {
                // A single context object: if any filter group rejects it, the list ends up empty.
                bool areAllConditionsMet = true;
                if (Filters?.Count > 0)
                {
                    if (Filters != null)
                    {
                        for (int i = 0; i < Filters.Count; ++i)
                        {
                            FilterGroup filter = Filters[i];
                            if (!filter.AreConditionsMet(Context))
                            {
                                areAllConditionsMet = false;
                                break;
                            }
                        }
                    }
                }

                Items.ForEach(i => i.Dispose());
                Items.Clear();

                if (areAllConditionsMet)
                {
                    ISelectableItem item = ItemTemplate(Context);
                    // Same rule as the sequence branch: added unless its disabled effect is both
                    // active and not visible.
                    if (item.DisabledEffect.IsActive?.Invoke() != true || item.DisabledEffect.IsActive?.Invoke() == true && item.DisabledEffect.IsVisible)
                    {
                        Items.Add(item);
                    }
                }

                RearrangeItems();
            }

            // A shrunk list pulls the selection back to its last item; with no items this request
            // is clamped by the setter to 0.
            if (SelectedItemIndex >= Items.Count)
            {
                SelectedItemIndex = Items.Count - 1;
            }
            // An index left at -1 moves to the first item once items exist.
            if (SelectedItemIndex < 0 && Items?.Count > 0)
            {
                SelectedItemIndex = 0;
            }

            // The active user interface gets the possibly changed selected context after every
            // rebuild while focused.
            if (IsFocused)
            {
                if (GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count > 0)
                {
                    GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count - 1].SetLinkedContext(SelectedContext);
                }
            }
        }

        /// <summary>
        /// Returns true if the item is visible, and within the bounds of the list control.
        /// </summary>
        protected virtual bool IsItemVisible(ISelectableItem item)
        {
            // An item counts as visible only when its whole rectangle lies inside the control. A
            // partly scrolled-out item is hidden, and null entries never count.
            return item != null &&
                item.X >= X && item.Y >= Y && item.X + item.Width <= X + Width && item.Y + item.Height <= Y + Height;
        }

        /// <inheritdoc/>
        protected override void OnContextChanged()
        {
            // With a template, every context change rebuilds the items. Without one, the existing
            // items are kept and only their contexts are reassigned.
            if (ItemTemplate != null)
            {
                GenerateItems();
            }
            else
            {
                // This test uses non-generic IEnumerable, so any sequence qualifies here, unlike
                // the IEnumerable<object> test in GenerateItems.
                if (Context is IEnumerable contextCollection && Filters?.Count > 0)
                {
                    // Each element that passes all filter groups is assigned in turn, so the last
                    // such element is the one each item keeps.
                    for (int i = 0; i < Items.Count; ++i)
                    {
                        ISelectableItem item = Items[i];
                        foreach (object context in contextCollection)
                        {
                            bool areAllConditionsMet = true;
                            if (Filters != null)
                            {
                                for (int j = 0; j < Filters.Count; ++j)
                                {
                                    FilterGroup filter = Filters[j];
                                    if (!filter.AreConditionsMet(context))
                                    {
                                        areAllConditionsMet = false;
                                        break;
                                    }
                                }
                            }
                            if (areAllConditionsMet)
                            {
                                item.Context = context;
                            }
                        }
                    }
                }
                else
                {
                    // Without filters or a sequence, every item receives the same Context.
                    Items.ForEach(i => i.Context = Context);
                }
            }
        }

        /// <summary>
        /// Resolves movement input for the selected item index.
        /// </summary>
        /// <returns>True if the movement is successful.</returns>
        protected virtual bool ResolveMovement()
        {
            // Left wins over right and up over down when both are held.
            int x = 0;
            int y = 0;

            if (GameAgent.Input.IsInputtingLeft)
            {
                x = -1;
            }
            else if (GameAgent.Input.IsInputtingRight)
            {
                x = 1;
            }

            if (GameAgent.Input.IsInputtingUp)
            {
                y = -1;
            }
            else if (GameAgent.Input.IsInputtingDown)
            {
                y = 1;
            }

            // Returning false here lets UpdateInteractions skip the movement sound.
            if (x == 0 && y == 0)
            {
                return false;
            }

            // Needs a valid selection; UpdateInteractions only calls this with at least two items.
            ISelectableItem currentItem = Items[SelectedItemIndex];
            // A diagonal press uses only its horizontal part.
            int nextIndex = x != 0 ? GetNextItemFromHorizontalMovement(x, currentItem.X, currentItem.Y) : GetNextItemFromVerticalMovement(y, currentItem.X, currentItem.Y);

            // With no neighbor and no wrap target the index is unchanged, and that counts as no
            // movement.
            if (nextIndex == SelectedItemIndex)
            {
                return false;
            }

            (int deltaX, int deltaY) movement = GetItemMovement(Items[SelectedItemIndex], Items[nextIndex]);
            // Items are scrolled before the index changes. The delta is measured from the
            // unscrolled positions, and focus callbacks then see the scrolled layout.
            ShiftItemPositions(movement.deltaX, movement.deltaY);

            // The setter handles unfocusing the old item, focusing the new one, flags and the
            // linked context.
            SelectedItemIndex = nextIndex;
            return true;
        }

        /// <summary>
        /// Calculates the difference needed to shift list control elements in order to fit correctly in the list control's bounds.
        /// </summary>
        private (int deltaX, int deltaY) GetItemMovement(ISelectableItem priorItem, ISelectableItem nextItem)
        {
            // Each axis is handled only when the two items differ on it. A target already inside
            // the bounds on that axis contributes 0.
            int deltaX = 0;
            int deltaY = 0;

            //Calculate horizontal change.
            if (priorItem.X != nextItem.X)
            {
                // If the target is entirely left of the control, the list shifts right so its left
                // edge lands on X; if it straddles the edge, the shift is its ActualWidth. With
                // X=0, a target at -100 of width 30 gives +100, and one at -10 gives +30.
                if (nextItem.X < X)
                {
                    if (nextItem.X + nextItem.ActualWidth < X)
                    {
                        //The distance is too far apart for there to be overlap.
                        deltaX = -nextItem.X + X;
                    }
                    else
                    {
                        //Shift the elements over by the actual item width.
                        deltaX = nextItem.ActualWidth;
                    }
                }
                else if (nextItem.X + nextItem.ActualWidth > X + Width)
                {
                    // Right overflow walks items ordered by SortedSelectableItemXComparison up to
                    // the target. One ActualWidth is subtracted per distinct X whose item
                    // overflows. With X=0, Width=100 and 40-wide items at 0, 40, 80 and 120
                    // targeting 120, the items at 80 and 120 overflow, giving -80 and moving the
                    // target to 40.
                    int totalDeltaX = 0;
                    int priorX = int.MinValue;

                    List<ISelectableItem> sortedItems = new List<ISelectableItem>(Items);
                    sortedItems.Sort(SortedSelectableItemXComparison.Instance);

                    for (int i = 0; i < sortedItems.Count; ++i)
                    {
                        if (sortedItems[i] == nextItem)
                        {
                            if (priorX != sortedItems[i].X && sortedItems[i].X + sortedItems[i].ActualWidth > X + Width)
                            {
                                //Shift x values in the opposite direction by one width, due to overflow.
                                totalDeltaX -= sortedItems[i].ActualWidth;
                            }
                            break;
                        }

                        if (priorX == sortedItems[i].X)
                        {
                            //The overflow shift has already been applied if the prior x does not differ.
                            continue;
                        }

                        // Items sharing an X with the previous one are counted once per column.
                        priorX = sortedItems[i].X;

                        if (sortedItems[i].X + sortedItems[i].ActualWidth > X + Width)
                        {
                            //Shift x values in the opposite direction by one width, due to overflow.
                            totalDeltaX -= sortedItems[i].ActualWidth;
                        }
                    }

                    deltaX = totalDeltaX;
                }
            }

            //Calcualte vertical change.
            if (priorItem.Y != nextItem.Y)
            {
                // Above the control: the list shifts down to put the target's top on Y if it is
                // entirely above, otherwise by its ActualHeight.
                if (nextItem.Y < Y)
                {
                    if (nextItem.Y + nextItem.ActualHeight < Y)
                    {
                        //The distance is too far apart for there to be overlap.
                        deltaY = -nextItem.Y + Y;
                    }
                    else
                    {
                        //Shift the elements over by the actual item height.
                        deltaY = nextItem.ActualHeight;
                    }
                }
                else if (nextItem.Y + nextItem.ActualHeight > Y + Height)
                {
                    // Bottom overflow mirrors the horizontal walk using Y,
                    // SortedSelectableItemYComparison and ActualHeight, subtracting once per
                    // distinct overflowing Y up to the target.
                    int totalDeltaY = 0;
                    int priorY = int.MinValue;

                    List<ISelectableItem> sortedItems = new List<ISelectableItem>(Items);
                    sortedItems.Sort(SortedSelectableItemYComparison.Instance);

                    for (int i = 0; i < sortedItems.Count; ++i)
                    {
                        if (sortedItems[i] == nextItem)
                        {
                            if (priorY != sortedItems[i].Y && sortedItems[i].Y + sortedItems[i].ActualHeight > Y + Height)
                            {
                                //Shift y values in the opposite direction by one width, due to overflow.
                                totalDeltaY -= sortedItems[i].ActualHeight;
                            }
                            break;
                        }

                        if (priorY == sortedItems[i].Y)
                        {
                            //The overflow shift has already been applied if the prior y does not differ.
                            continue;
                        }

                        priorY = sortedItems[i].Y;

                        if (sortedItems[i].Y + sortedItems[i].ActualHeight > Y + Height)
                        {
                            //Shift y values in the opposite direction by one width, due to overflow.
                            totalDeltaY -= sortedItems[i].ActualHeight;
                        }
                    }

                    deltaY = totalDeltaY;
                }
            }

            return (deltaX, deltaY);
        }

        /// <summary>
        /// Handles horizontal movement.
        /// </summary>
        private int GetNextItemFromHorizontalMovement(int movement, int x, int y)
        {
            // Starts from the current index, which is returned unchanged when nothing qualifies.
            int nextIndex = SelectedItemIndex;
            ISelectableItem nextItem = null;

            if (movement < 0)
            {
                //Try to resolve an item to the left on the horizontal axis.
                for (int i = 0; i < Items.Count; ++i)
                {
                    ISelectableItem item = Items[i];
                    // Left: among items on exactly the same Y with a smaller X, the one with the
                    // largest X.
                    if (item.X < x && item.Y == y)
                    {
                        if (nextItem != null)
                        {
                            if (item.X > nextItem.X)
                            {
                                nextItem = item;
                            }
                        }
                        else
                        {
                            nextItem = item;
                        }
                    }
                }

                if (nextItem != null)
                {
                    nextIndex = Items.IndexOf(nextItem);
                }
                else if (InteractionLoops)
                {
                    //Otherwise, loop down above through the column.
                    if (Orientation == Orientation.Vertical)
                    {
                        // Vertical-layout wrap to the left: among items above (smaller Y) and to
                        // the right (larger X), take the lowest, then the rightmost on ties.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.Y < y && item.X > x)
                            {
                                if (nextItem != null)
                                {
                                    if (item.Y > nextItem.Y || (item.Y == nextItem.Y && item.X > nextItem.X))
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                        else
                        {
                            // If no such item exists but some item sits at a different X from the
                            // current one, the last item in the list is chosen.
                            bool hasResolvedNewY = false;
                            for (int i = 0; i < Items.Count; ++i)
                            {
                                if (Items[i].X != x)
                                {
                                    hasResolvedNewY = true;
                                    break;
                                }
                            }
                            if (hasResolvedNewY)
                            {
                                nextIndex = Items.Count - 1;
                                nextItem = Items[nextIndex];
                            }
                        }
                    }
                    //Or loop around the row it's in.
                    else
                    {
                        // Horizontal-layout wrap to the left: the rightmost item on the same row.
                        // This may be the current item itself, which leaves the index unchanged.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.Y == y)
                            {
                                if (nextItem != null)
                                {
                                    if (item.X > nextItem.X)
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                    }
                }

                // The cooldown is registered only when the index actually changes.
                if (nextIndex != SelectedItemIndex)
                {
                    GameAgent.Input.RegisterInputCooldown(-6);
                }
            }
            else
            {
                //Move to the right on the horizontal axis.
                nextItem = null;
                for (int i = 0; i < Items.Count; ++i)
                {
                    ISelectableItem item = Items[i];
                    // Right: among items on exactly the same Y with a larger X, the one with the
                    // smallest X.
                    if (item.X > x && item.Y == y)
                    {
                        if (nextItem != null)
                        {
                            if (item.X < nextItem.X)
                            {
                                nextItem = item;
                            }
                        }
                        else
                        {
                            nextItem = item;
                        }
                    }
                }

                if (nextItem != null)
                {
                    nextIndex = Items.IndexOf(nextItem);
                }
                else if (InteractionLoops)
                {
                    //Loop up above through the column.
                    if (Orientation == Orientation.Vertical)
                    {
                        // Vertical-layout wrap to the right: among items below and to the left,
                        // take the highest, then the leftmost on ties.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.Y > y && item.X < x)
                            {
                                if (nextItem != null)
                                {
                                    if (item.Y < nextItem.Y || (item.Y == nextItem.Y && item.X < nextItem.X))
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                        else
                        {
                            // If none qualifies but some item sits at a different X, the first
                            // item in the list is chosen.
                            bool hasResolvedNewY = false;
                            for (int i = 0; i < Items.Count; ++i)
                            {
                                if (Items[i].X != x)
                                {
                                    hasResolvedNewY = true;
                                    break;
                                }
                            }
                            if (hasResolvedNewY)
                            {
                                nextIndex = 0;
                                nextItem = Items[nextIndex];
                            }
                        }
                    }
                    //Or loop around the row it's in.
                    else
                    {
                        // Horizontal-layout wrap to the right: the leftmost item on the same row.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.Y == y)
                            {
                                if (nextItem != null)
                                {
                                    if (item.X < nextItem.X)
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                    }
                }

                // Each of the four directions passes its own cooldown value.
                if (nextIndex != SelectedItemIndex)
                {
                    GameAgent.Input.RegisterInputCooldown(-4);
                }
            }

            return nextIndex;
        }

        /// <summary>
        /// Handles vertical movement.
        /// </summary>
        private int GetNextItemFromVerticalMovement(int movement, int x, int y)
        {
            int nextIndex = SelectedItemIndex;
            ISelectableItem nextItem = null;

            if (movement < 0)
            {
                //Move up on the vertical axis.
                for (int i = 0; i < Items.Count; ++i)
                {
                    ISelectableItem item = Items[i];
                    // Up: among items on exactly the same X with a smaller Y, the one with the
                    // largest Y.
                    if (item.X == x && item.Y < y)
                    {
                        if (nextItem != null)
                        {
                            if (item.Y > nextItem.Y)
                            {
                                nextItem = item;
                            }
                        }
                        else
                        {
                            nextItem = item;
                        }
                    }
                }

                if (nextItem != null)
                {
                    nextIndex = Items.IndexOf(nextItem);
                }
                else if (InteractionLoops)
                {
                    //Loop left beyond horizontally through the row.
                    if (Orientation == Orientation.Horizontal)
                    {
                        // Horizontal-layout wrap upward: among items to the left and below, take
                        // the lowest, then the rightmost on ties.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.X < x && item.Y > y)
                            {
                                if (nextItem != null)
                                {
                                    if (item.Y > nextItem.Y || (item.Y == nextItem.Y && item.X > nextItem.X))
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                        else
                        {
                            // If none qualifies but some item sits on a different Y, the last item
                            // in the list is chosen.
                            bool hasResolvedNewY = false;
                            for (int i = 0; i < Items.Count; ++i)
                            {
                                if (Items[i].Y != y)
                                {
                                    hasResolvedNewY = true;
                                    break;
                                }
                            }
                            if (hasResolvedNewY)
                            {
                                nextIndex = Items.Count - 1;
                                nextItem = Items[nextIndex];
                            }
                        }
                    }
                    //Or loop around the column it's in.
                    else
                    {
                        // Vertical-layout wrap upward: the lowest item in the same column.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.X == x)
                            {
                                if (nextItem != null)
                                {
                                    if (item.Y > nextItem.Y)
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                    }
                }

                if (nextIndex != SelectedItemIndex)
                {
                    GameAgent.Input.RegisterInputCooldown(-5);
                }
            }
            else
            {
                //Move down on the vertical axis.
                nextItem = null;
                for (int i = 0; i < Items.Count; ++i)
                {
                    ISelectableItem item = Items[i];
                    // Down: candidates are items on exactly the same X with a larger Y.
                    if (item.X == x && item.Y > y)
                    {
                        if (nextItem != null)
                        {
                            if (item.X < nextItem.X)
                            {
                                nextItem = item;
                            }
                        }
                        else
                        {
                            nextItem = item;
                        }
                    }
                }

                if (nextItem != null)
                {
                    nextIndex = Items.IndexOf(nextItem);
                }
                else if (InteractionLoops)
                {
                    //Loop right beyond horizontally through the row.
                    if (Orientation == Orientation.Horizontal)
                    {
                        // Horizontal-layout wrap downward: among items to the right and above,
                        // take the highest, then the leftmost on ties.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.X > x && item.Y < y)
                            {
                                if (nextItem != null)
                                {
                                    if (item.Y < nextItem.Y || (item.Y == nextItem.Y && item.X < nextItem.X))
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                        else
                        {
                            // If none qualifies but some item sits on a different Y, the first
                            // item in the list is chosen.
                            bool hasResolvedNewY = false;
                            for (int i = 0; i < Items.Count; ++i)
                            {
                                if (Items[i].Y != y)
                                {
                                    hasResolvedNewY = true;
                                    break;
                                }
                            }
                            if (hasResolvedNewY)
                            {
                                nextIndex = 0;
                                nextItem = Items[nextIndex];
                            }
                        }
                    }
                    //Or loop around the column it's in.
                    else
                    {
                        // Vertical-layout wrap downward: the topmost item in the same column.
                        nextItem = null;
                        for (int i = 0; i < Items.Count; ++i)
                        {
                            ISelectableItem item = Items[i];
                            if (item.X == x)
                            {
                                if (nextItem != null)
                                {
                                    if (item.Y < nextItem.Y)
                                    {
                                        nextItem = item;
                                    }
                                }
                                else
                                {
                                    nextItem = item;
                                }
                            }
                        }

                        if (nextItem != null)
                        {
                            nextIndex = Items.IndexOf(nextItem);
                        }
                    }
                }

                if (nextIndex != SelectedItemIndex)
                {
                    GameAgent.Input.RegisterInputCooldown(-3);
                }
            }

            return nextIndex;
        }

        /// <summary>
        /// Renders the cursor.
        /// </summary>
        private void RenderCursor()
        {
            // An unfocused list still shows its cursor unless HideCursorWhenUnfocused is set.
            if (!IsFocused && HideCursorWhenUnfocused)
                return;

            // A pattern, a cursor type other than None and a valid selection are required, even
            // when AllSelected or RandomSelected is on.
            if (CursorPattern == null || Items.Count <= 0 || CursorType == CursorType.None || !IsSelectionValid)
                return;

            //Collect a list of cursors to draw.
            List<ISelectableItem> cursorsToDraw = new List<ISelectableItem>();
            // AllSelected marks every visible item and takes precedence. RandomSelected marks each
            // visible item for which MathAgent.RandomBool returns true, rechecked on every render.
            if (AllSelected || RandomSelected)
            {
                for (int i = 0; i < Items.Count; ++i)
                {
                    ISelectableItem item = Items[i];
                    if (AllSelected && IsItemVisible(item))
                    {
                        cursorsToDraw.Add(item);
                    }
                    else if (RandomSelected && IsItemVisible(item) && MathAgent.RandomBool())
                    {
                        cursorsToDraw.Add(item);
                    }
                }
            }
            else
            {
                // Otherwise only the selected item is marked, with no visibility check.
                cursorsToDraw.Add(Items[SelectedItemIndex]);
            }

            foreach (ISelectableItem item in cursorsToDraw)
            {
                Rectangle2D destinationRectangle = new Rectangle2D();

                int x = item.X;
                int y = item.Y;
                int width = item.Width;
                int height = item.Height;
                // Fitting to contents uses the content's actual area instead of the item bounds.
                if (CursorFitsContents)
                {
                    x = item.Content.ActualArea.X;
                    y = item.Content.ActualArea.Y;
                    width = item.Content.ActualArea.Width;
                    height = item.Content.ActualArea.Height;
                }

                switch (CursorType)
                {
                    //Mask cursor points to the center of the current item offset by a margin.
                    case CursorType.Mask:
                        {
                            destinationRectangle = new Rectangle2D(x - CursorMaskMargin, y - CursorMaskMargin, width + (CursorMaskMargin * 2), height + (CursorMaskMargin * 2));
                        }
                        break;
                    //Pointer Left cursor points to the left of the current item, offset by the cursor offset.
                    case CursorType.PointerLeft:
                        {
                            // The frame's right edge touches the item's left edge, centered
                            // vertically. An item at (100,50) of height 20 with an 8x12 frame and
                            // zero offset gives (92,54).
                            destinationRectangle = new Rectangle2D(x - CursorPattern.CurrentFrame.Width + CursorOffset.X, y + (height / 2) - (cursorPattern.CurrentFrame.Height / 2) + CursorOffset.Y, CursorPattern.CurrentFrame.Width, CursorPattern.CurrentFrame.Height);
                        }
                        break;
                    //Pointer Right cursor points to the right of the current item, offset by the cursor offset.
                    case CursorType.PointerRight:
                        {
                            // The frame's left edge touches the item's right edge, centered
                            // vertically.
                            destinationRectangle = new Rectangle2D(x + width + CursorOffset.X, y + (height / 2) - (cursorPattern.CurrentFrame.Height / 2) + CursorOffset.Y, CursorPattern.CurrentFrame.Width, CursorPattern.CurrentFrame.Height);
                        }
                        break;
                    //Pointer Top cursor points to the top of the current item, offset by the cursor offset.
                    case CursorType.PointerTop:
                        {
                            // The frame sits above the item with its bottom on the item's top,
                            // centered horizontally.
                            destinationRectangle = new Rectangle2D(x + (width / 2) - (CursorPattern.CurrentFrame.Width / 2) + CursorOffset.X, y - CursorPattern.CurrentFrame.Height + CursorOffset.Y, CursorPattern.CurrentFrame.Width, CursorPattern.CurrentFrame.Height);
                        }
                        break;
                    //Pointer Bottom cursor points to the bottom of the current item, offset by the cursor offset.
                    case CursorType.PointerBottom:
                        {
                            // The frame sits below the item with its top on the item's bottom,
                            // centered horizontally.
                            destinationRectangle = new Rectangle2D(x + (width / 2) - (CursorPattern.CurrentFrame.Width / 2) + CursorOffset.X, y + height + CursorOffset.Y, CursorPattern.CurrentFrame.Width, CursorPattern.CurrentFrame.Height);
                        }
                        break;
                }
                // Component-strategy masks are drawn as a stretched border around the rectangle.
                // Everything else is a plain draw into it.
                if (CursorType == CursorType.Mask && CursorMaskStrategy == SkinStrategy.Component)
                {
                    GameAgent.Graphics.DrawBorder(CursorImage, CursorPattern.CurrentFrame, destinationRectangle, CursorColorMask);
                }
                else
                {
                    GameAgent.Graphics.Draw(CursorImage, CursorPattern.CurrentFrame, destinationRectangle, CursorColorMask);
                }
            }
        }

        /// <summary>
        /// Shifts all item positions.
        /// </summary>
        /// <param name="deltaX">The amount to shift horizontally.</param>
        /// <param name="deltaY">The amount to shift vertically.</param>
        private void ShiftItemPositions(int deltaX, int deltaY)
        {
            // Every item and its child controls move by the same delta, for scrolling and for
            // restoring the scroll after Refresh. Because IsItemVisible reads these positions,
            // this is what hides or reveals items.
            for (int i = 0; i < Items.Count; ++i)
            {
                Items[i].X += deltaX;
                Items[i].Y += deltaY;

                Items[i].Content.Controls.ForEach(i =>
                {
                    i.X += deltaX;
                    i.Y += deltaY;
                });
            }
        }
        #endregion
    }
}

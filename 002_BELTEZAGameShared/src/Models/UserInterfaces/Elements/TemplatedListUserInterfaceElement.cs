/*
 * Describes a selectable list for the user interface and turns that description into a live
 * selection list control. Generate copies the list settings onto a new control and installs an
 * item template. Each time the template runs, it wraps one data item in a selectable item. It
 * sizes that item either as fractions of the list or in fixed pixels, then generates every element
 * of ItemComponents with that item as context. Edits to the component collection, to any
 * component's properties, or to the item margin are relayed upward as property changes on this
 * element.
 */
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Collections.ObjectModel;
using System;
using System.Collections.Specialized;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    [JsonTypeRegistry(typeof(TemplatedListUserInterfaceElement), typeof(UserInterfaceElement))]
    public class TemplatedListUserInterfaceElement : UserInterfaceElement, IFocusableUserInterfaceElement
    {
        private bool animateCursorWhenUnfocused = false;
        public bool AnimateCursorWhenUnfocused { get => animateCursorWhenUnfocused; set => UpdateProperty(ref animateCursorWhenUnfocused, value, nameof(AnimateCursorWhenUnfocused)); }

        private Sound cursorBuzzerSoundEffect = new Sound();
        public Sound CursorBuzzerSoundEffect { get => cursorBuzzerSoundEffect; set => UpdateProperty(ref cursorBuzzerSoundEffect, value, nameof(CursorBuzzerSoundEffect)); }

        private Color cursorColorMask = Color.White;
        public Color CursorColorMask { get => cursorColorMask; set => UpdateProperty(ref cursorColorMask, value, nameof(CursorColorMask)); }

        private Sound cursorConfirmSoundEffect = new Sound();
        public Sound CursorConfirmSoundEffect { get => cursorConfirmSoundEffect; set => UpdateProperty(ref cursorConfirmSoundEffect, value, nameof(CursorConfirmSoundEffect)); }

        private int cursorMaskMargin = 0;
        public int CursorMaskMargin { get => cursorMaskMargin; set => UpdateProperty(ref cursorMaskMargin, value, nameof(CursorMaskMargin)); }

        private SkinStrategy cursorMaskStrategy = SkinStrategy.Stretch;
        public SkinStrategy CursorMaskStrategy { get => cursorMaskStrategy; set => UpdateProperty(ref cursorMaskStrategy, value, nameof(CursorMaskStrategy)); }

        private Sound cursorMovementSoundEffect = new Sound();
        public Sound CursorMovementSoundEffect { get => cursorMovementSoundEffect; set => UpdateProperty(ref cursorMovementSoundEffect, value, nameof(CursorMovementSoundEffect)); }

        private Point2D cursorOffset = new Point2D(0, 0);
        public Point2D CursorOffset { get => cursorOffset; set => UpdateProperty(ref cursorOffset, value, nameof(CursorOffset)); }

        private CharacterModel cursorSprite = new CharacterModel();
        public CharacterModel CursorSprite { get => cursorSprite; set => UpdateProperty(ref cursorSprite, value, nameof(CursorSprite)); }

        private CursorType cursorType;
        public CursorType CursorType { get => cursorType; set => UpdateProperty(ref cursorType, value, nameof(CursorType)); }

        private string customContext;
        public string CustomContext { get => customContext; set => UpdateProperty(ref customContext, value, nameof(CustomContext)); }

        /// <summary>
        /// Starts enabled, so every generated item gets the disabled-state styling from the item
        /// template unless this is switched off.
        /// </summary>
        private ElementEffect disabledEffect = new ElementEffect() { IsEnabled = true };
        public ElementEffect DisabledEffect { get => disabledEffect; set => UpdateProperty(ref disabledEffect, value, nameof(DisabledEffect)); }

        private Script executeScript = new Script();
        public Script ExecuteScript { get => executeScript; set => UpdateProperty(ref executeScript, value, nameof(ExecuteScript)); }

        private Script focusScript = new Script();
        public Script FocusScript { get => focusScript; set => UpdateProperty(ref focusScript, value, nameof(FocusScript)); }

        private bool hideCursorWhenUnfocused = false;
        public bool HideCursorWhenUnfocused { get => hideCursorWhenUnfocused; set => UpdateProperty(ref hideCursorWhenUnfocused, value, nameof(HideCursorWhenUnfocused)); }

        private bool hideWhenUnfocused = false;
        public bool HideWhenUnfocused { get => hideWhenUnfocused; set => UpdateProperty(ref hideWhenUnfocused, value, nameof(HideWhenUnfocused)); }

        private bool interactionLoops = true;
        public bool InteractionLoops { get => interactionLoops; set => UpdateProperty(ref interactionLoops, value, nameof(InteractionLoops)); }

        /// <summary>
        /// Derived only from IsItemRelativelyPositioned and ignored by both JSON serializers, so it
        /// is never stored; its change notice is raised by the IsItemRelativelyPositioned setter.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsItemAbsolutePositioned { get => !IsItemRelativelyPositioned; }

        private bool isItemRelativelyPositioned = true;
        /// <summary>
        /// Raises notifications for both names because IsItemAbsolutePositioned has no field of its
        /// own and would otherwise never report a change.
        /// </summary>
        public bool IsItemRelativelyPositioned { get => isItemRelativelyPositioned; set => UpdateProperty(ref isItemRelativelyPositioned, value, nameof(IsItemRelativelyPositioned), nameof(IsItemAbsolutePositioned)); }

        private bool isRenderingCursorBehindItem = false;
        public bool IsRenderingCursorBehindItem { get => isRenderingCursorBehindItem; set => UpdateProperty(ref isRenderingCursorBehindItem, value, nameof(IsRenderingCursorBehindItem)); }

        private ObservableCollection<UserInterfaceElement> itemComponents;

        public ObservableCollection<UserInterfaceElement> ItemComponents
        {
            get => itemComponents;
            // Moves the CollectionChanged subscription from the old collection to the new one only
            // when UpdateProperty reports a change, so the same collection is not subscribed twice
            // and a replaced one stops raising notices here; null on either side is tolerated.
            set
            {
                // Captured before UpdateProperty overwrites the field, since afterwards the old
                // reference could no longer be unsubscribed.
                var previousValue = ItemComponents;
                if (UpdateProperty(ref itemComponents, value, nameof(ItemComponents)))
                {
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= OnItemComponentsCollectionChanged;
                    }

                    if (ItemComponents != null)
                    {
                        itemComponents.CollectionChanged += OnItemComponentsCollectionChanged;
                    }
                }
            }
        }

        private Script itemFocusScript = new Script();
        public Script ItemFocusScript { get => itemFocusScript; set => UpdateProperty(ref itemFocusScript, value, nameof(ItemFocusScript)); }

        private Margin itemMargin;
        public Margin ItemMargin
        {
            get => itemMargin;
            // Same swap pattern as ItemComponents, applied to the margin's ValueChanged event, so
            // in-place edits to the current margin are relayed by OnMarginValueChanged.
            set
            {
                var previousValue = ItemMargin;
                if (this.UpdateProperty(ref itemMargin, value, nameof(ItemMargin)))
                {
                    if (previousValue != null)
                    {
                        previousValue.ValueChanged -= OnMarginValueChanged;
                    }

                    if (ItemMargin != null)
                    {
                        ItemMargin.ValueChanged += OnMarginValueChanged;
                    }
                }
            }
        }

        private int itemPixelHeight;

        public int ItemPixelHeight { get => itemPixelHeight; set => UpdateProperty(ref itemPixelHeight, value, nameof(ItemPixelHeight)); }

        private int itemPixelWidth;

        public int ItemPixelWidth { get => itemPixelWidth; set => UpdateProperty(ref itemPixelWidth, value, nameof(ItemPixelWidth)); }

        /// <summary>
        /// Fractions of the list control's size, used only while IsItemRelativelyPositioned is
        /// true; otherwise ItemPixelWidth and ItemPixelHeight apply.
        /// </summary>
        private float itemRelativeHeight = 0.5f;
        public float ItemRelativeHeight { get => itemRelativeHeight; set => UpdateProperty(ref itemRelativeHeight, value, nameof(ItemRelativeHeight)); }

        private float itemRelativeWidth = 0.5f;
        public float ItemRelativeWidth { get => itemRelativeWidth; set => UpdateProperty(ref itemRelativeWidth, value, nameof(ItemRelativeWidth)); }

        private Script itemUnfocusScript = new Script();
        public Script ItemUnfocusScript { get => itemUnfocusScript; set => UpdateProperty(ref itemUnfocusScript, value, nameof(ItemUnfocusScript)); }

        private Controls.Orientation orientation = Controls.Orientation.Vertical;
        public Controls.Orientation Orientation { get => orientation; set => UpdateProperty(ref orientation, value, nameof(Orientation)); }

        private Script unfocusScript = new Script();
        public Script UnfocusScript { get => unfocusScript; set => UpdateProperty(ref unfocusScript, value, nameof(UnfocusScript)); }

        private bool useCustomContext;
        public bool UseCustomContext { get => useCustomContext; set => UpdateProperty(ref useCustomContext, value, nameof(UseCustomContext)); }

        private bool useDefaultCursorSounds = true;
        public bool UseDefaultCursorSounds { get => useDefaultCursorSounds; set => UpdateProperty(ref useDefaultCursorSounds, value, nameof(UseDefaultCursorSounds)); }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string ElementName => "Templated List";

        /// <summary>
        /// Assigns through the properties rather than the fields so the setters attach the
        /// collection and margin handlers from the start.
        /// </summary>
        public TemplatedListUserInterfaceElement()
        {
            ItemComponents = new ObservableCollection<UserInterfaceElement>();
            ItemMargin = new Margin();
        }

        /// <summary>
        /// Copies by a JSON round trip, so the duplicate gets its own collection, margin, scripts
        /// and sounds rather than references to this element's; members ignored by JSON are not
        /// carried over.
        /// </summary>
        public override UserInterfaceElement Duplicate() =>
            this.Serialize().Deserialize<TemplatedListUserInterfaceElement>();

        /// <summary>
        /// Values assigned directly are snapshots taken now. The callbacks and the item template
        /// read this element's properties each time they run, so later edits to scripts, components
        /// or DisabledEffect reach items built afterwards.
        /// </summary>
        public override IControl Generate(Rectangle2D resolution, object context = null)
        {
            var control = GameAgent.Composer.CreateNew<ISelectionListControl>();
            var screenRectangle = GetScreenRectangle(resolution);
            control.X = screenRectangle.X;
            control.Y = screenRectangle.Y;
            control.Width = screenRectangle.Width;
            control.Height = screenRectangle.Height;
            control.AnimateCursorWhenUnfocused = AnimateCursorWhenUnfocused;
            control.CursorColorMask = CursorColorMask;
            control.CursorMaskMargin = CursorMaskMargin;
            control.CursorMaskStrategy = CursorMaskStrategy;
            control.CursorOffset = CursorOffset;
            control.CursorType = CursorType;
            control.HideCursorWhenUnfocused = HideCursorWhenUnfocused;
            control.HideWhenUnfocused = HideWhenUnfocused;
            control.InteractionLoops = InteractionLoops;
            control.IsInDesignMode = GameAgent.IsEmbedded;
            control.IsRenderingCursorBehindItem = IsRenderingCursorBehindItem;
            control.IsVisible = IsVisible;
            control.Orientation = Orientation;
            control.UniqueID = ID;
            // Null-conditional access leaves the cursor source and pattern null when no sprite is
            // set instead of throwing.
            control.CursorImage.Source = CursorSprite?.Name;
            control.CursorPattern = CursorSprite?.GenerateSpritePattern();
            control.UseDefaultCursorSounds = UseDefaultCursorSounds;
            control.CursorBuzzerSoundEffect = CursorBuzzerSoundEffect;
            control.CursorConfirmSoundEffect = CursorConfirmSoundEffect;
            control.CursorMovementSoundEffect = CursorMovementSoundEffect;
            // These lambdas read FocusScript and UnfocusScript when invoked, not when Generate
            // runs.
            control.FocusCallback = (ui) => ui.UserInterfaceScriptHandler.Execute(FocusScript);
            control.UnfocusCallback = (ui) => ui.UserInterfaceScriptHandler.Execute(UnfocusScript);

            // Without UseCustomContext the control's CustomContext is never assigned here, even if
            // CustomContext holds text.
            if (UseCustomContext)
            {
                control.CustomContext = CustomContext;
            }

            // Item size is computed once per Generate from the control's final size and shared by
            // every item, using the same rule as GetItemScreenRectangle. For example, relative
            // width 0.5 on a list 301 pixels wide gives 150.5, which the cast truncates to 150.
            // The origin is 0,0, so this rectangle carries only size.
            var itemResolution = new Rectangle2D(0, 0, (int)(IsItemRelativelyPositioned ? ItemRelativeWidth * control.Width : ItemPixelWidth), (int)(IsItemRelativelyPositioned ? ItemRelativeHeight * control.Height : ItemPixelHeight));

            // The control calls this with one data item; each call builds a new selectable item
            // and new subcontrols, so items share no control instances.
            control.ItemTemplate = (item) =>
            {
                var selectableItem = GameAgent.Composer.CreateNew<ISelectableItem>();
                selectableItem.X = itemResolution.X;
                selectableItem.Y = itemResolution.Y;
                selectableItem.Width = itemResolution.Width;
                selectableItem.Height = itemResolution.Height;
                selectableItem.IsInDesignMode = GameAgent.IsEmbedded;

                // When DisabledEffect is off, the selectable item's own DisabledEffect is left
                // untouched.
                if (DisabledEffect.IsEnabled)
                {
                    // Grayscale takes precedence over the configured ColorMask.
                    selectableItem.DisabledEffect.ColorMask = DisabledEffect.Grayscale ? Color.Grayscale : DisabledEffect.ColorMask;
                    selectableItem.DisabledEffect.Opacity = DisabledEffect.Opacity;
                    selectableItem.DisabledEffect.IsVisible = DisabledEffect.Visibility;

                    // A template condition wins over a switch condition, and the switch is checked
                    // only when the template condition is unused or empty. With neither, IsActive
                    // is not set here.
                    if (DisabledEffect.UseTemplateCondition && !string.IsNullOrEmpty(DisabledEffect.TemplateCondition))
                    {
                        // Resolved through the item's GetBoolCallback against the list control's
                        // container, inverted when InvertConditionValue is set.
                        selectableItem.DisabledEffect.IsActive = item.GetBoolCallback(DisabledEffect.TemplateCondition, DisabledEffect.InvertConditionValue, control.Container);
                    }
                    else if (DisabledEffect.UseSwitchCondition && DisabledEffect.SwitchIndexCondition >= 0)
                    {
                        // Evaluated on every call, so the disabled state follows the global switch
                        // as it changes. Negative indexes are rejected above. A missing GlobalData
                        // or an index past the end of Switches returns false, meaning not
                        // disabled, and InvertConditionValue is ignored in that case. For example,
                        // index 5 with 4 switches gives false even when inverted.
                        selectableItem.DisabledEffect.IsActive = () =>
                        {
                            if (GameAgent.GlobalData != null && DisabledEffect.SwitchIndexCondition < GameAgent.GlobalData.Switches.Length)
                            {
                                if (DisabledEffect.InvertConditionValue)
                                {
                                    return !GameAgent.GlobalData.Switches[DisabledEffect.SwitchIndexCondition];
                                }
                                else
                                {
                                    return GameAgent.GlobalData.Switches[DisabledEffect.SwitchIndexCondition];
                                }
                            }
                            else
                            {
                                return false;
                            }
                        };
                    }
                }

                // Context carries the data item into the item scripts below, which read it from
                // selectableItem at call time.
                selectableItem.Context = item;
                selectableItem.Margin = ItemMargin;
                // Lets an item ask the whole list to refresh.
                selectableItem.RefreshParent = control.Refresh;
                // An item can be selected only when ExecuteScript's conditions hold, and
                // ExecuteScript is also the script that runs on selection.
                selectableItem.CanSelectCallback = (ui) => ExecuteScript.AreConditionsMet(ui);
                selectableItem.FocusCallback = (ui) => ui.UserInterfaceScriptHandler.Execute(ItemFocusScript, selectableItem.Context);
                selectableItem.SelectCallback = (ui) => ui.UserInterfaceScriptHandler.Execute(ExecuteScript, selectableItem.Context);
                selectableItem.UnfocusCallback = (ui) => ui.UserInterfaceScriptHandler.Execute(ItemUnfocusScript, selectableItem.Context);
                var subcontrols = new List<IControl>();

                // Each component is generated against the item size with the data item as context,
                // so per-item values reach every subcontrol.
                for (var i = 0; i < ItemComponents.Count; i++)
                {
                    subcontrols.Add(ItemComponents[i].Generate(itemResolution, item));
                }

                selectableItem.Content.Controls = subcontrols;
                return selectableItem;
            };

            // Runs only after the template and every setting are assigned, so whatever Refresh
            // does works from the final configuration.
            control.Refresh();

            return control;
        }

        /// <summary>
        /// Gives the size of one item inside a container of the given size, using the same
        /// relative-or-pixel rule as the item template in Generate, so keep the two in step. Pixel
        /// sizes ignore the container entirely.
        /// </summary>
        public virtual Rectangle2D GetItemScreenRectangle(Rectangle2D containerResolution)
        {
            if (IsItemRelativelyPositioned)
            {
                return new Rectangle2D(0, 0, (int)(ItemRelativeWidth * containerResolution.Width), (int)(ItemRelativeHeight * containerResolution.Height));
            }
            else
            {
                return new Rectangle2D(0, 0, ItemPixelWidth, ItemPixelHeight);
            }
        }

        /// <summary>
        /// Detaches OnItemPropertyChanged from removed components and attaches it to added ones,
        /// then reports ItemComponents as changed. A Replace carries both lists and is handled by
        /// the two loops in turn.
        /// </summary>
        private void OnItemComponentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (UserInterfaceElement item in e.OldItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (UserInterfaceElement item in e.NewItems)
                {
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }

            // Raise the collection change notification
            RaisePropertyChanged(nameof(ItemComponents));
        }

        /// <summary>
        /// A property change in any component is reported as a change of ItemComponents, so
        /// observers of this element only need to watch one property.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(ItemComponents));
        }

        /// <summary>
        /// Relays in-place edits of the attached margin object as a property change on this
        /// element.
        /// </summary>
        private void OnMarginValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(Margin));
        }
    }
}

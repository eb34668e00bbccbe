/*
 * Describes a list element of a user interface model and turns it into a runtime selection list
 * control. Generate asks the composer for an ISelectionListControl, copies the cursor, sound,
 * visibility and orientation settings onto it, and wires the focus scripts. It then calls
 * GenerateItems, which filters the items, sizes them and builds each one through GenerateItem.
 * GenerateItem adds a text child and a sprite child as needed. Each generated item gets a
 * RefreshParent closure that rebuilds the whole list on the same control. Changes to the item
 * collection, to any hooked item, or to either shared margin are raised again as change
 * notifications on this element.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements;

[JsonTypeRegistry(typeof(ListUserInterfaceElement), [typeof(UserInterfaceElement)])]
public class ListUserInterfaceElement : UserInterfaceElement, IFocusableUserInterfaceElement
{
    private bool animateCursorWhenUnfocused = false;
    private Sound cursorBuzzerSoundEffect = new Sound();
    private Color cursorColorMask = Color.White;
    private Sound cursorConfirmSoundEffect = new Sound();
    private bool cursorFitsContents = true;
    private int cursorMaskMargin = 0;
    private SkinStrategy cursorMaskStrategy = SkinStrategy.Stretch;
    private Sound cursorMovementSoundEffect = new Sound();
    private Point2D cursorOffset = Point2D.Zero;
    private CharacterModel cursorSprite = new CharacterModel();
    private CursorType cursorType;
    private Script focusScript = new Script();
    private bool hideCursorWhenUnfocused = false;
    private bool hideWhenUnfocused = false;
    private bool interactionLoops = true;
    private bool isItemRelativelyPositioned = true;
    private bool isItemSizeDefined = false;
    private bool isRenderingCursorBehindItem = false;
    /// <summary>
    /// New lists start with a 24-size item font, which MeasureItem and GenerateText both use for
    /// every item.
    /// </summary>
    private Font itemFont = new Font { Size = 24 };
    private int itemPixelHeight;
    private int itemPixelWidth;
    /// <summary>
    /// Relative item sizes are fractions of the generated control's size. They are used only when
    /// IsItemSizeDefined and IsItemRelativelyPositioned are both true, so the 0.5 default gives
    /// items half the control's width and height.
    /// </summary>
    private float itemRelativeHeight = 0.5f;
    private float itemRelativeWidth = 0.5f;
    private Alignment itemSpriteHorizontalAlignment = Alignment.Start;
    private Alignment itemSpriteVerticalAlignment = Alignment.Middle;
    private Margin itemSpriteMargin;
    private Margin itemTextMargin;
    private bool itemUseDropShadow = false;
    private ObservableCollection<ListItem> items;
    private Orientation orientation = Orientation.Vertical;
    private Script unfocusScript = new Script();
    private bool useDefaultCursorSounds = true;

    /// <summary>
    /// The constructor assigns through the properties, not the fields, so the margin and collection
    /// setters attach their change handlers; the backing fields stay null until then.
    /// </summary>
    public ListUserInterfaceElement()
    {
        ItemSpriteMargin = new Margin();
        ItemTextMargin = new Margin();
        // Only items added after a collection is assigned go through OnItemsCollectionChanged.
        // Items that are already inside an assigned collection get no PropertyChanged handler from
        // this setter.
        Items = [];
    }

    public bool AnimateCursorWhenUnfocused { get => animateCursorWhenUnfocused; set => UpdateProperty(ref animateCursorWhenUnfocused, value); }
    public Sound CursorBuzzerSoundEffect { get => cursorBuzzerSoundEffect; set => UpdateProperty(ref cursorBuzzerSoundEffect, value); }
    public Color CursorColorMask { get => cursorColorMask; set => UpdateProperty(ref cursorColorMask, value); }
    public Sound CursorConfirmSoundEffect { get => cursorConfirmSoundEffect; set => UpdateProperty(ref cursorConfirmSoundEffect, value); }
    public bool CursorFitsContents { get => cursorFitsContents; set => UpdateProperty(ref cursorFitsContents, value); }
    public int CursorMaskMargin { get => cursorMaskMargin; set => UpdateProperty(ref cursorMaskMargin, value); }
    public SkinStrategy CursorMaskStrategy { get => cursorMaskStrategy; set => UpdateProperty(ref cursorMaskStrategy, value); }
    public Sound CursorMovementSoundEffect { get => cursorMovementSoundEffect; set => UpdateProperty(ref cursorMovementSoundEffect, value); }
    public Point2D CursorOffset { get => cursorOffset; set => UpdateProperty(ref cursorOffset, value); }
    public CharacterModel CursorSprite { get => cursorSprite; set => UpdateProperty(ref cursorSprite, value); }
    public CursorType CursorType { get => cursorType; set => UpdateProperty(ref cursorType, value); }
    public Script FocusScript { get => focusScript; set => UpdateProperty(ref focusScript, value); }
    public bool HideCursorWhenUnfocused { get => hideCursorWhenUnfocused; set => UpdateProperty(ref hideCursorWhenUnfocused, value); }
    public bool HideWhenUnfocused { get => hideWhenUnfocused; set => UpdateProperty(ref hideWhenUnfocused, value); }
    public bool InteractionLoops { get => interactionLoops; set => UpdateProperty(ref interactionLoops, value); }
    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public bool IsItemAbsolutePositioned => !IsItemRelativelyPositioned;
    /// <summary>
    /// Both names are raised because IsItemAbsolutePositioned is computed from this field and has
    /// no setter of its own to notify.
    /// </summary>
    public bool IsItemRelativelyPositioned { get => isItemRelativelyPositioned; set => UpdateProperty(ref isItemRelativelyPositioned, value, nameof(IsItemRelativelyPositioned), nameof(IsItemAbsolutePositioned)); }
    public bool IsItemSizeDefined { get => isItemSizeDefined; set => UpdateProperty(ref isItemSizeDefined, value); }
    public bool IsRenderingCursorBehindItem { get => isRenderingCursorBehindItem; set => UpdateProperty(ref isRenderingCursorBehindItem, value); }
    public Font ItemFont { get => itemFont; set => UpdateProperty(ref itemFont, value); }
    public int ItemPixelHeight { get => itemPixelHeight; set => UpdateProperty(ref itemPixelHeight, value); }
    public int ItemPixelWidth { get => itemPixelWidth; set => UpdateProperty(ref itemPixelWidth, value); }
    public float ItemRelativeHeight { get => itemRelativeHeight; set => UpdateProperty(ref itemRelativeHeight, value); }
    public float ItemRelativeWidth { get => itemRelativeWidth; set => UpdateProperty(ref itemRelativeWidth, value); }
    public Alignment ItemSpriteHorizontalAlignment { get => itemSpriteHorizontalAlignment; set => UpdateProperty(ref itemSpriteHorizontalAlignment, value); }
    public Alignment ItemSpriteVerticalAlignment { get => itemSpriteVerticalAlignment; set => UpdateProperty(ref itemSpriteVerticalAlignment, value); }
    /// <summary>
    /// The handler moves from the old margin to the new one only when UpdateProperty reports a
    /// change. A null on either side is tolerated, so the same margin is never subscribed twice.
    /// </summary>
    public Margin ItemSpriteMargin { get => itemSpriteMargin; set { var oldValue = ItemSpriteMargin; if (UpdateProperty(ref itemSpriteMargin, value)) { if (oldValue != null) oldValue.ValueChanged -= OnMarginValueChanged; if (ItemSpriteMargin != null) ItemSpriteMargin.ValueChanged += OnMarginValueChanged; } } }
    public Margin ItemTextMargin { get => itemTextMargin; set { var oldValue = ItemTextMargin; if (UpdateProperty(ref itemTextMargin, value)) { if (oldValue != null) oldValue.ValueChanged -= OnMarginValueChanged; if (ItemTextMargin != null) ItemTextMargin.ValueChanged += OnMarginValueChanged; } } }
    public bool ItemUseDropShadow { get => itemUseDropShadow; set => UpdateProperty(ref itemUseDropShadow, value); }
    /// <summary>
    /// Same hand-over as the margins: the CollectionChanged handler leaves the previous collection
    /// and joins the new one only on an actual change.
    /// </summary>
    public ObservableCollection<ListItem> Items { get => items; set { var oldValue = Items; if (UpdateProperty(ref items, value)) { if (oldValue != null) oldValue.CollectionChanged -= OnItemsCollectionChanged; if (Items != null) Items.CollectionChanged += OnItemsCollectionChanged; } } }
    public Orientation Orientation { get => orientation; set => UpdateProperty(ref orientation, value); }
    public Script UnfocusScript { get => unfocusScript; set => UpdateProperty(ref unfocusScript, value); }
    public bool UseDefaultCursorSounds { get => useDefaultCursorSounds; set => UpdateProperty(ref useDefaultCursorSounds, value); }
    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public int CursorOffsetX { get => CursorOffset.X; set => CursorOffset = new Point2D(value, CursorOffset.Y); }
    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public int CursorOffsetY { get => CursorOffset.Y; set => CursorOffset = new Point2D(CursorOffset.X, value); }
    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public override string ElementName => "List";

    /// <summary>
    /// The copy is a serialize and deserialize round trip, so members marked JsonIgnore are rebuilt
    /// from the serialized state rather than copied.
    /// </summary>
    public override UserInterfaceElement Duplicate() => this.Serialize().Deserialize<ListUserInterfaceElement>();
    /// <summary>
    /// The control's position and size come from the element's screen rectangle for the given
    /// resolution. These are set before GenerateItems, because relative item sizes read
    /// control.Width and control.Height.
    /// </summary>
    public override IControl Generate(Rectangle2D resolution, object context = null)
    {
        var output = GameAgent.Composer.CreateNew<ISelectionListControl>();
        var screenRectangle = GetScreenRectangle(resolution);
        output.X = screenRectangle.X;
        output.Y = screenRectangle.Y;
        output.Width = screenRectangle.Width;
        output.Height = screenRectangle.Height;
        output.AnimateCursorWhenUnfocused = AnimateCursorWhenUnfocused;
        output.CursorBuzzerSoundEffect = CursorBuzzerSoundEffect;
        output.CursorColorMask = CursorColorMask;
        output.CursorConfirmSoundEffect = CursorConfirmSoundEffect;
        output.CursorFitsContents = CursorFitsContents;
        // With a null CursorSprite, both the cursor image source and the cursor pattern become
        // null.
        output.CursorImage.Source = CursorSprite?.Name;
        output.CursorMaskMargin = CursorMaskMargin;
        output.CursorMaskStrategy = CursorMaskStrategy;
        output.CursorMovementSoundEffect = CursorMovementSoundEffect;
        output.CursorOffset = CursorOffset;
        output.CursorPattern = CursorSprite?.GenerateSpritePattern();
        output.CursorType = CursorType;
        output.HideCursorWhenUnfocused = HideCursorWhenUnfocused;
        output.HideWhenUnfocused = HideWhenUnfocused;
        output.InteractionLoops = InteractionLoops;
        output.IsInDesignMode = GameAgent.IsEmbedded;
        output.IsRenderingCursorBehindItem = IsRenderingCursorBehindItem;
        output.IsVisible = IsVisible;
        output.Orientation = Orientation;
        output.UniqueID = ID;
        output.UseDefaultCursorSounds = UseDefaultCursorSounds;
        // The lambdas capture this element and read FocusScript and UnfocusScript when they run,
        // so replacing a script later affects controls that were already generated.
        output.FocusCallback = new Action<IUserInterface>(ui => ui.UserInterfaceScriptHandler.Execute(FocusScript));
        output.UnfocusCallback = new Action<IUserInterface>(ui => ui.UserInterfaceScriptHandler.Execute(UnfocusScript));
        GenerateItems(output, screenRectangle);
        return output;
    }
    /// <summary>
    /// Clears the control's items and rebuilds them from Items. RefreshParent calls this again with
    /// the same control and rectangle.
    /// </summary>
    protected virtual void GenerateItems(IBaseListControl control, Rectangle2D screenRectangle)
    {
        control.Items.Clear();
        if (Items.Count > 0)
        {
            // Determine the list of applicable items available (to be shown based on their disabled effect)
            List<ListItem> applicableItems = [];
            for (int i = 0; i < Items.Count; i++)
            {
                // An item is dropped only when its disabled effect is enabled, is set to
                // invisible, uses a switch condition, and that condition is currently active. For
                // example, an invisible disabled effect without UseSwitchCondition still keeps the
                // item.
                if (Items[i].DisabledEffect.IsEnabled && !Items[i].DisabledEffect.Visibility)
                {
                    if (!Items[i].DisabledEffect.UseSwitchCondition || !IsItemDisabledEffectActive(Items[i]))
                    {
                        applicableItems.Add(Items[i]);
                    }
                }
                else
                {
                    applicableItems.Add(Items[i]);
                }
            }
            if (applicableItems.Count > 0)
            {
                // If a custom size is defined, grab the defined values.
                if (IsItemSizeDefined)
                {
                    // With a fixed size, every item gets the same rectangle at (0,0), and the cast
                    // truncates. For example, 0.5 of a 401x300 control gives 200x150. Placement is
                    // left to control.RearrangeItems.
                    var itemRectangle = new Rectangle2D(0, 0, (int)(IsItemRelativelyPositioned ? ItemRelativeWidth * control.Width : ItemPixelWidth), (int)(IsItemRelativelyPositioned ? ItemRelativeHeight * control.Height : ItemPixelHeight));
                    for (int i = 0; i < applicableItems.Count; i++)
                    {
                        var createdItem = GenerateItem(applicableItems[i], itemRectangle);
                        // The closure rebuilds the entire list, not just this item.
                        createdItem.RefreshParent = () => GenerateItems(control, screenRectangle);
                        control.Items.Add(createdItem);
                    }
                    control.RearrangeItems();
                }
                // Otherwise, generate a item based on its calculated size.
                else
                {
                    // Without a fixed size, each item is measured first, then all items share the
                    // largest width and height. They are placed at absolute positions, and
                    // RearrangeItems is not called on this path.
                    var itemRectangles = new List<Rectangle2D>();
                    for (int i = 0; i < applicableItems.Count; i++)
                    {
                        itemRectangles.Add(MeasureItem(applicableItems[i], screenRectangle));
                    }
                    int x = screenRectangle.X, y = screenRectangle.Y;
                    // The MinValue seeds are always overwritten, because applicableItems is
                    // non-empty here.
                    int itemWidth = int.MinValue;
                    int itemHeight = int.MinValue;
                    for (int i = 0; i < itemRectangles.Count; i++)
                    {
                        itemHeight = Math.Max(itemHeight, itemRectangles[i].Height);
                        itemWidth = Math.Max(itemWidth, itemRectangles[i].Width);
                    }
                    // The cross-axis size is forced to the full screen extent. A vertical list
                    // therefore gets items as wide as the element and as tall as its tallest item.
                    if (Orientation == Orientation.Horizontal) itemHeight = screenRectangle.Height;
                    else itemWidth = screenRectangle.Width;
                    // Items are stacked from the rectangle's origin with a uniform step. For
                    // example, a vertical list at y=100 with an itemHeight of 40 places items at
                    // 100, 140 and 180.
                    for (int i = 0; i < applicableItems.Count; i++)
                    {
                        itemRectangles[i] = new Rectangle2D(x, y, itemRectangles[i].Width, itemRectangles[i].Height);
                        if (Orientation == Orientation.Horizontal) x += itemWidth;
                        else y += itemHeight;
                    }
                    for (int i = 0; i < applicableItems.Count; i++)
                    {
                        // Each item is created with the shared width and height, not its own
                        // measured size.
                        var createdItem = GenerateItem(applicableItems[i], new Rectangle2D(itemRectangles[i].X, itemRectangles[i].Y, itemWidth, itemHeight));
                        createdItem.RefreshParent = () => GenerateItems(control, screenRectangle);
                        control.Items.Add(createdItem);
                    }
                }
            }
            // Clamps the selection into range: with 3 items, an index of 5 becomes 2 and -1
            // becomes 0. If every item was filtered out, the result is -1. When Items is empty,
            // the index is left untouched.
            control.SelectedItemIndex = int.Min(control.Items.Count - 1, int.Max(0, control.SelectedItemIndex));
        }
    }
    /// <summary>
    /// Builds one selectable item at the given rectangle, with disabled-effect styling, script
    /// callbacks and its child controls.
    /// </summary>
    protected ISelectableItem GenerateItem(ListItem item, Rectangle2D position)
    {
        var output = GameAgent.Composer.CreateNew<ISelectableItem>();
        output.X = position.X;
        output.Y = position.Y;
        output.Width = position.Width;
        output.Height = position.Height;
        output.IsInDesignMode = GameAgent.IsEmbedded;
        if (item.DisabledEffect.IsEnabled)
        {
            // Grayscale takes priority over the configured color mask.
            output.DisabledEffect.ColorMask = item.DisabledEffect.Grayscale ? Color.Grayscale : item.DisabledEffect.ColorMask;
            output.DisabledEffect.Opacity = item.DisabledEffect.Opacity;
            output.DisabledEffect.IsVisible = item.DisabledEffect.Visibility;
            // IsActive is assigned only for a switch condition with a non-negative index;
            // otherwise it keeps whatever the created control starts with.
            if (item.DisabledEffect.UseSwitchCondition && item.DisabledEffect.SwitchIndexCondition >= 0)
            {
                // The condition is evaluated each time it is queried, so switch changes show
                // without rebuilding the list.
                output.DisabledEffect.IsActive = () => IsItemDisabledEffectActive(item);
            }
        }
        // Whether the item can be selected depends on the conditions of its execute script.
        output.CanSelectCallback = ui => item.ExecuteScript.AreConditionsMet(ui);
        // The scripts receive output.Context, read when the callback runs rather than when the
        // item is generated.
        output.FocusCallback = ui => ui.UserInterfaceScriptHandler.Execute(item.FocusScript, output.Context);
        output.SelectCallback = ui => ui.UserInterfaceScriptHandler.Execute(item.ExecuteScript, output.Context);
        output.UnfocusCallback = ui => ui.UserInterfaceScriptHandler.Execute(item.UnfocusScript, output.Context);
        List<IControl> controls = [];
        // The text is added before the sprite, so the sprite comes after it in Controls.
        if (!item.UseSpriteOnly)
        {
            controls.Add(GenerateText(item, position.X, position.Y, position.Width, position.Height));
        }
        // A sprite control is created only for a sprite with a non-empty name. MeasureItem, by
        // contrast, counts any non-null sprite.
        if (item.Sprite != null && !string.IsNullOrEmpty(item.Sprite.Name))
        {
            controls.Add(GenerateSprite(item, position.X, position.Y, position.Width, position.Height));
        }
        output.Content.Controls = controls;
        return output;
    }
    /// <summary>
    /// Returns false when there is no global data or the switch index is outside the Switches
    /// array. Otherwise it returns the switch value, flipped by InvertConditionValue: a true switch
    /// with inversion yields false.
    /// </summary>
    private bool IsItemDisabledEffectActive(ListItem item)
    {
        if (GameAgent.GlobalData != null && item.DisabledEffect.SwitchIndexCondition >= 0 && item.DisabledEffect.SwitchIndexCondition < GameAgent.GlobalData.Switches.Length)
        {
            if (item.DisabledEffect.InvertConditionValue) return !GameAgent.GlobalData.Switches[item.DisabledEffect.SwitchIndexCondition];
            else return GameAgent.GlobalData.Switches[item.DisabledEffect.SwitchIndexCondition];
        }
        return false;
    }
    /// <summary>
    /// Returns an unconfigured sprite control when the item has no sprite; GenerateItem only calls
    /// this after checking Sprite.
    /// </summary>
    private IControl GenerateSprite(ListItem item, int x, int y, int width, int height)
    {
        var output = GameAgent.Composer.CreateNew<ISpriteControl>();
        if (item.Sprite != null)
        {
            // The item's own margin replaces the list-wide sprite margin only when OverrideStyles
            // is set. The same margin then sizes the rectangle and is passed to the control.
            var spriteRectangle = GetScreenRectangle(new Rectangle2D(x, y, width, height), item.OverrideStyles ? item.SpriteMargin : ItemSpriteMargin);
            output.X = spriteRectangle.X;
            output.Y = spriteRectangle.Y;
            output.Width = spriteRectangle.Width;
            output.Height = spriteRectangle.Height;
            output.IsInDesignMode = GameAgent.IsEmbedded;
            output.HorizontalAlignment = item.OverrideStyles ? item.SpriteHorizontalAlignment : ItemSpriteHorizontalAlignment;
            output.VerticalAlignment = item.OverrideStyles ? item.SpriteVerticalAlignment : ItemSpriteVerticalAlignment;
            output.Margin = item.OverrideStyles ? item.SpriteMargin : ItemSpriteMargin;
            output.Image.Source = item.Sprite?.Name;
            output.Pattern = item.Sprite?.GenerateSpritePattern();
        }
        return output;
    }
    /// <summary>
    /// The font and both text alignments always come from ItemFont; OverrideStyles only swaps in
    /// the item's text margin.
    /// </summary>
    private IControl GenerateText(ListItem item, int x, int y, int width, int height)
    {
        var output = GameAgent.Composer.CreateNew<ITextControl>();
        var textRectangle = GetScreenRectangle(new Rectangle2D(x, y, width, height), item.OverrideStyles ? item.TextMargin : ItemTextMargin);
        output.X = textRectangle.X;
        output.Y = textRectangle.Y;
        output.Width = textRectangle.Width;
        output.Height = textRectangle.Height;
        output.IsInDesignMode = GameAgent.IsEmbedded;
        output.Font = ItemFont;
        output.HorizontalAlignment = ItemFont.HorizontalAlignment;
        output.Margin = item.OverrideStyles ? item.TextMargin : ItemTextMargin;
        output.Text = item.Text;
        output.VerticalAlignment = ItemFont.VerticalAlignment;
        return output;
    }
    /// <summary>
    /// The width and height are each the larger of the padded sprite frame and the padded text.
    /// They are raised to the element's full extent on the cross axis. For example, a 32x32 sprite
    /// with a margin of 4 gives 40x40, and text measuring 100x20 with a margin of 2 gives 104x24.
    /// In a vertical list 300 wide, the result is 300x40.
    /// </summary>
    private Rectangle2D MeasureItem(ListItem item, Rectangle2D screenRectangle)
    {
        var spriteMargin = ItemSpriteMargin;
        var textMargin = ItemTextMargin;
        if (item.OverrideStyles)
        {
            spriteMargin = item.SpriteMargin;
            textMargin = item.TextMargin;
        }
        var baseSize = Rectangle2D.Zero;
        var textSize = Rectangle2D.Zero;
        if (item.Sprite != null)
        {
            baseSize = new Rectangle2D(0, 0, item.Sprite.SpriteFrameWidth + spriteMargin.Left + spriteMargin.Right, item.Sprite.SpriteFrameHeight + spriteMargin.Top + spriteMargin.Bottom);
        }
        // Text is measured only when the item shows text, matching the UseSpriteOnly check in
        // GenerateItem.
        if (!string.IsNullOrEmpty(item.Text) && !item.UseSpriteOnly)
        {
            textSize = GameAgent.Graphics.MeasureString(item.Text, ItemFont.GetFontResource());
            textSize = new Rectangle2D(0, 0, textSize.Width + textMargin.Left + textMargin.Right, textSize.Height + textMargin.Top + textMargin.Bottom);
        }
        return new Rectangle2D(0, 0, Math.Max(Orientation == Orientation.Vertical ? screenRectangle.Width : 0, Math.Max(baseSize.Width, textSize.Width)), Math.Max(Orientation == Orientation.Horizontal ? screenRectangle.Height : 0, Math.Max(baseSize.Height, textSize.Height)));
    }
    /// <summary>
    /// Moves the PropertyChanged handler off removed items and onto added ones, so that item edits
    /// surface through OnItemPropertyChanged.
    /// </summary>
    private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems is not null)
        {
            foreach (ListItem item in e.OldItems)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }
        }

        if (e.NewItems is not null)
        {
            foreach (ListItem item in e.NewItems)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }
    }
    /// <summary>
    /// A change to any property of any hooked item is reported as a change to Items.
    /// </summary>
    private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(Items));
    }
    /// <summary>
    /// Changes to either shared margin are reported under the name Margin, not under
    /// ItemSpriteMargin or ItemTextMargin.
    /// </summary>
    private void OnMarginValueChanged(object sender, EventArgs e)
    {
        RaisePropertyChanged(nameof(Margin));
    }
}

/*
 * Builds a compass-style list control whose items sit in a 3×3 grid, with a center item and one
 * item for each of eight directions. Generate asks the composer for a control, copies the
 * element's screen rectangle and its cursor, sound and focus settings onto it, and then calls
 * GenerateItems. GenerateItems cuts the rectangle into thirds and places each item by shifting the
 * top-left cell. It keys each item by its item index, so items reach the control in index order.
 * Directions with no configured item get a null slot.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    [JsonTypeRegistry(typeof(CompassListUserInterfaceElement), typeof(UserInterfaceElement), typeof(ListUserInterfaceElement))]
    public class CompassListUserInterfaceElement : ListUserInterfaceElement, IFocusableUserInterfaceElement
    {
        private bool requireKeyHoldToMaintainSelection = false;


        public bool RequireKeyHoldToMaintainSelection
        {
            get => requireKeyHoldToMaintainSelection;
            set => UpdateProperty(ref requireKeyHoldToMaintainSelection, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string ElementName => "Compass List";

        /// <summary>
        /// The copy is a JSON round trip, so only serialized state carries over; ElementName is
        /// computed and needs no copying.
        /// </summary>
        public override UserInterfaceElement Duplicate() => JsonExtensions.Deserialize<CompassListUserInterfaceElement>(JsonExtensions.Serialize(this));

        public override IControl Generate(Rectangle2D resolution, object context = null)
        {
            var control = GameAgent.Composer.CreateNew<ICompassListControl>();
            var rectangle = GetScreenRectangle(resolution);

            control.X = rectangle.X;
            control.Y = rectangle.Y;
            control.Width = rectangle.Width;
            control.Height = rectangle.Height;
            control.AnimateCursorWhenUnfocused = AnimateCursorWhenUnfocused;
            control.CursorBuzzerSoundEffect = CursorBuzzerSoundEffect;
            control.CursorColorMask = CursorColorMask;
            control.CursorConfirmSoundEffect = CursorConfirmSoundEffect;
            control.CursorFitsContents = CursorFitsContents;
            // A null CursorSprite leaves both the image source and the cursor pattern null.
            control.CursorImage.Source = CursorSprite?.Name;
            control.CursorMaskMargin = CursorMaskMargin;
            control.CursorMaskStrategy = CursorMaskStrategy;
            control.CursorMovementSoundEffect = CursorMovementSoundEffect;
            control.CursorOffset = CursorOffset;
            control.CursorPattern = CursorSprite?.GenerateSpritePattern();
            control.CursorType = CursorType;
            control.HideCursorWhenUnfocused = HideCursorWhenUnfocused;
            control.HideWhenUnfocused = HideWhenUnfocused;
            control.InteractionLoops = InteractionLoops;
            // The control runs in design mode whenever the game is embedded.
            control.IsInDesignMode = GameAgent.IsEmbedded;
            control.IsRenderingCursorBehindItem = IsRenderingCursorBehindItem;
            control.IsVisible = IsVisible;
            control.Orientation = Orientation;
            control.RequireKeyHoldToMaintainSelection = RequireKeyHoldToMaintainSelection;
            control.UniqueID = ID;
            control.UseDefaultCursorSounds = UseDefaultCursorSounds;
            // The lambdas capture this element, so FocusScript and UnfocusScript are read when
            // focus changes, not when the control is generated.
            control.FocusCallback = (ui) => ui.UserInterfaceScriptHandler.Execute(FocusScript);
            control.UnfocusCallback = (ui) => ui.UserInterfaceScriptHandler.Execute(UnfocusScript);

            // Items are built after the geometry is set, using the same screen rectangle.
            GenerateItems(control, rectangle);

            return control;
        }

        protected override void GenerateItems(IBaseListControl control, Rectangle2D screenRectangle)
        {
            // Clearing first keeps a second generation from adding to the previous items.
            control.Items.Clear();

            // Each cell is a third of the area. A 300×150 rectangle gives 100×50 cells, so North
            // sits at (X+100, Y) and Southeast at (X+200, Y+100).
            var width = screenRectangle.Width / 3;
            var height = screenRectangle.Height / 3;
            var itemRectangle = new Rectangle2D(screenRectangle.X, screenRectangle.Y, width, height);
            // Key 0 is the center cell. Each direction must map to a distinct index other than 0,
            // because the initializer's Add throws on a duplicate key.
            var items = new SortedDictionary<int, ISelectableItem>
            {
                { 0, GenerateItemSafe(itemRectangle.Translate(width, height), 0) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Northwest), GenerateItemSafe(itemRectangle, ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Northwest)) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.North), GenerateItemSafe(itemRectangle.Translate(width, 0), ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.North)) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Northeast), GenerateItemSafe(itemRectangle.Translate(width * 2, 0), ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Northeast)) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.East), GenerateItemSafe(itemRectangle.Translate(width * 2, height), ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.East)) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Southeast), GenerateItemSafe(itemRectangle.Translate(width * 2, height * 2), ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Southeast)) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.South), GenerateItemSafe(itemRectangle.Translate(width, height * 2), ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.South)) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Southwest), GenerateItemSafe(itemRectangle.Translate(0, height * 2), ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.Southwest)) },
                { ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.West), GenerateItemSafe(itemRectangle.Translate(0, height), ICompassListControl.ConvertDirectionToItemIndex(CardinalDirection.West)) }
            };

            // SortedDictionary enumerates in ascending key order, so control.Items ends up ordered
            // by item index whatever order the initializer uses.
            foreach (var kvp in items)
                control.Items.Add(kvp.Value);
        }

        /// <summary>
        /// Indices past the configured items produce null. With five configured items, indices 5 to
        /// 8 add null entries to control.Items.
        /// </summary>
        private ISelectableItem GenerateItemSafe(Rectangle2D itemRectangle, int index) => index < Items.Count ? GenerateItem(Items[index], itemRectangle) : null;
    }
}

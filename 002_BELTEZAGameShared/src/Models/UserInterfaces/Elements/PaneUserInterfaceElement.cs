/*
 * Describes a plain pane, with its background image, color mask and hue shift, as a serializable
 * layout element and turns it into a live pane control. Generate asks the composer for a new
 * IPaneControl, sizes and places it from GetScreenRectangle for the given resolution, and copies
 * the element's settings onto it. Every property setter goes through UpdateProperty so that edits
 * raise change notifications. Duplicate copies the element by a serialize and deserialize round
 * trip.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    [JsonTypeRegistry(typeof(PaneUserInterfaceElement), typeof(UserInterfaceElement))]
    public class PaneUserInterfaceElement : UserInterfaceElement, ITemplatableUserInterfaceElement
    {
        private Controls.SkinStrategy backgroundStrategy;
        private string backgroundImage;
        private Color colorMask = Color.White;
        private float hueShift;
        private bool useTemplateBackgroundImage;

        #region Public Constructors

        public PaneUserInterfaceElement() { }

        #endregion Public Constructors

        #region Public Properties

        public string BackgroundImage { get => backgroundImage; set => UpdateProperty(ref backgroundImage, value); }

        public Controls.SkinStrategy BackgroundStrategy { get => backgroundStrategy; set => UpdateProperty(ref backgroundStrategy, value); }

        /// <summary>
        /// Both serializers skip ElementName because each element type returns a fixed name of its
        /// own, so the name is never written out or read back.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string ElementName => "Pane";

        public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }

        public float HueShift { get => hueShift; set => UpdateProperty(ref hueShift, value); }

        public bool UseTemplateBackgroundImage { get => useTemplateBackgroundImage; set => UpdateProperty(ref useTemplateBackgroundImage, value); }
        #endregion Public Properties

        #region Public Methods

        public override UserInterfaceElement Duplicate()
        {
            // The copy holds only what the serializer writes, so ignored members such as
            // ElementName come from the type, not from the source instance.
            return this.Serialize().Deserialize<PaneUserInterfaceElement>();
        }

        public override IControl Generate(Rectangle2D resolution, object context = null)
        {
            IPaneControl pane = GameAgent.Composer.CreateNew<IPaneControl>();
            // X, Y, Width and Height all come from this rectangle, which is worked out against the
            // resolution passed in rather than stored on the element.
            Rectangle2D screenRectangle = GetScreenRectangle(resolution);

            pane.BackgroundImage.Source = BackgroundImage;
            pane.BackgroundImageStrategy = BackgroundStrategy;
            pane.ColorMask = ColorMask;
            pane.Height = screenRectangle.Height;
            pane.HueShift = HueShift;
            pane.UniqueID = ID;
            pane.IsInDesignMode = GameAgent.IsEmbedded;
            pane.IsVisible = IsVisible;
            pane.Margin = Margin;
            pane.Width = screenRectangle.Width;
            pane.X = screenRectangle.X;
            pane.Y = screenRectangle.Y;
            pane.IsLinkedToSelectionContext = IsLinkedToSelectionContext;
            pane.IsLinkedToUserInterfaceContext = IsLinkedToUserInterfaceContext;

            return pane;
        }

        #endregion Public Methods
    }
}

/*
 * Describes a block of text on the user interface and produces a text control from it. Generate
 * sizes and places the control from the screen rectangle for the given resolution and copies the
 * text settings across. It also passes through the context it receives, which a templated list
 * supplies for each item.
 */
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    [JsonTypeRegistry(typeof(TextUserInterfaceElement), typeof(UserInterfaceElement))]
    public class TextUserInterfaceElement : UserInterfaceElement, ITemplatableUserInterfaceElement
    {
        private TimeSpan characterDelay = new TimeSpan();
        public TimeSpan CharacterDelay { get => characterDelay; set => UpdateProperty(ref characterDelay, value, nameof(CharacterDelay)); }

        /// <summary>
        /// Left null by default, unlike the list element's sounds; a null is copied onto the
        /// control as it is.
        /// </summary>
        private Sound characterSound;
        public Sound CharacterSound { get => characterSound; set => UpdateProperty(ref characterSound, value, nameof(CharacterSound)); }

        private Font font = new Font() { Size = 24 };
        public Font Font { get => font; set => UpdateProperty(ref font, value, nameof(Font)); }

        private Alignment horizontalAlignment = Alignment.Start;
        public Alignment HorizontalAlignment { get => horizontalAlignment; set => UpdateProperty(ref horizontalAlignment, value, nameof(HorizontalAlignment)); }

        private string text;
        public string Text { get => text; set => UpdateProperty(ref text, value, nameof(Text)); }

        private bool useTemplateText = false;
        public bool UseTemplateText { get => useTemplateText; set => UpdateProperty(ref useTemplateText, value, nameof(UseTemplateText)); }

        private bool wordWrap = false;
        public bool WordWrap { get => wordWrap; set => UpdateProperty(ref wordWrap, value, nameof(WordWrap)); }

        private Alignment verticalAlignment = Alignment.Start;
        public Alignment VerticalAlignment { get => verticalAlignment; set => UpdateProperty(ref verticalAlignment, value, nameof(VerticalAlignment)); }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string ElementName => "Text";

        public TextUserInterfaceElement() { }

        public override UserInterfaceElement Duplicate() =>
            this.Serialize().Deserialize<TextUserInterfaceElement>();

        public override IControl Generate(Rectangle2D resolution, object context = null)
        {
            var control = GameAgent.Composer.CreateNew<ITextControl>();
            Rectangle2D screenRectangle = GetScreenRectangle(resolution);
            control.CharacterDelay = CharacterDelay;
            control.CharacterSound = CharacterSound;
            control.Font = Font;
            control.Height = screenRectangle.Height;
            control.HorizontalAlignment = HorizontalAlignment;
            control.UniqueID = ID;
            control.IsInDesignMode = GameAgent.IsEmbedded;
            control.IsLinkedToSelectionContext = IsLinkedToSelectionContext;
            control.IsLinkedToUserInterfaceContext = IsLinkedToUserInterfaceContext;
            control.IsVisible = IsVisible;
            control.VerticalAlignment = VerticalAlignment;
            control.Width = screenRectangle.Width;
            control.WordWrap = WordWrap;
            control.X = screenRectangle.X;
            control.Y = screenRectangle.Y;
            // Context is whatever the caller passes, such as the data item a templated list gives
            // each component, and is null when the element is generated without one.
            control.Context = context;

            // Text goes to exactly one of TemplatedValue or Text. With UseTemplateText it is
            // handed over as the templated value; otherwise it is assigned as plain display text
            // and TemplatedValue is left unset.
            if (UseTemplateText)
            {
                control.TemplatedValue = Text;
            }
            else
            {
                control.Text = Text;
            }

            return control;
        }
    }
}

/*
 * Annotation template for floating text. TextAnnotationInstance copies Font and Text and takes its
 * starting color from the font's color rather than from the base Color.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Annotations
{
    [JsonTypeRegistry(typeof(TextAnnotation), typeof(Annotation))]
    public class TextAnnotation : Annotation
    {
        private Font font = new Font();
        private string text;

        public TextAnnotation() : base()
        {
            Name = "Text";
        }

        public Font Font
        {
            get => font;
            set => UpdateProperty(ref font, value);
        }

        public string Text
        {
            get => text;
            set => UpdateProperty(ref text, value);
        }

        public override AnnotationInstance GetInstance(object container)
        {
            return new TextAnnotationInstance(this, container);
        }
    }
}

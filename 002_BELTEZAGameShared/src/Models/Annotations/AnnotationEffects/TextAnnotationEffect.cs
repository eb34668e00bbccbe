/*
 * Defines an annotation effect that holds a replacement string. GetInstance passes that string to
 * a TextAnnotationEffectInstance, which writes it into a text annotation each time it is updated.
 */
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
	[JsonTypeRegistry(typeof(TextAnnotationEffect), new[] { typeof(AnnotationEffect) })]
	public class TextAnnotationEffect : AnnotationEffect
	{
		#region Fields

		private string text;

		#endregion

		#region Properties

		public string Text
		{
			get => text;
			set => UpdateProperty(ref text, value);
		}

		#endregion

		#region Constructors

		public TextAnnotationEffect()
		{
			Name = "Text";
		}

		#endregion

		#region Methods

		public override AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance)
		{
			return new TextAnnotationEffectInstance(annotationInstance, this);
		}

		#endregion
	}
}

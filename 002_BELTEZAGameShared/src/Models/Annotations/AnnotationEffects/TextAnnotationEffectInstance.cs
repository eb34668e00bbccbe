/*
 * Writes a fixed string into the annotation it is attached to, with Text taken from the effect
 * when the instance is created.
 */
using BELTEZA.Game.Shared.Attributes;
using System;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
	[JsonTypeRegistry(typeof(TextAnnotationEffectInstance), new[] { typeof(AnnotationEffectInstance) })]
	public class TextAnnotationEffectInstance : AnnotationEffectInstance
	{
		#region Properties

		public string Text { get; }

		#endregion

		#region Constructors

		public TextAnnotationEffectInstance(AnnotationInstance annotationInstance, TextAnnotationEffect effect) : base(annotationInstance, effect)
		{
			Text = effect.Text;
		}

		#endregion

		#region Methods

		public override void Update(TimeSpan interval, TimeSpan total)
		{
			// Annotations that are not TextAnnotationInstance are left untouched; the text is
			// reassigned on every Update, overwriting any change made since.
			if (AnnotationInstance is TextAnnotationInstance textAnnotation)
			{
				textAnnotation.Text = Text;
			}
		}

		#endregion
	}
}

/*
 * Defines an annotation effect named "Negative" that carries no settings of its own; GetInstance
 * creates a NegativeValueAnnotationEffectInstance bound to the given annotation instance.
 */
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
	[JsonTypeRegistry(typeof(NegativeValueAnnotationEffect), new[] { typeof(AnnotationEffect) })]
	public class NegativeValueAnnotationEffect : AnnotationEffect
	{
		#region Constructors

		public NegativeValueAnnotationEffect()
		{
			Name = "Negative";
		}

		#endregion

		#region Methods

		public override AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance)
		{
			return new NegativeValueAnnotationEffectInstance(annotationInstance, this);
		}

		#endregion
	}
}

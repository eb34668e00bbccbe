/*
 * Defines an annotation effect named "Wait" with no settings; GetInstance creates a
 * WaitAnnotationEffectInstance for the given annotation instance.
 */
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
	[JsonTypeRegistry(typeof(WaitAnnotationEffect), new[] { typeof(AnnotationEffect) })]
	public class WaitAnnotationEffect : AnnotationEffect
	{
		#region Constructors

		public WaitAnnotationEffect()
		{
			Name = "Wait";
		}

		#endregion

		#region Methods

		public override AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance)
		{
			return new WaitAnnotationEffectInstance(annotationInstance, this);
		}

		#endregion
	}
}

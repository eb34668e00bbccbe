/*
 * Adds no behaviour of its own: it only passes an annotation and a WaitAnnotationEffect to the
 * base constructor, and JsonTypeRegistry registers it under AnnotationEffectInstance.
 */
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
    [JsonTypeRegistry(typeof(WaitAnnotationEffectInstance), typeof(AnnotationEffectInstance))]
    public class WaitAnnotationEffectInstance : AnnotationEffectInstance
    {
        public WaitAnnotationEffectInstance(AnnotationInstance annotationInstance, WaitAnnotationEffect effect) : base(annotationInstance, effect)
        {
        }
    }
}

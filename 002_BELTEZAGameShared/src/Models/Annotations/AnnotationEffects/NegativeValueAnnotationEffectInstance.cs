/*
 * Flips the sign of a text annotation's numeric text, once. The first Update negates the text if
 * it parses as a number, then sets a flag so that later calls return at once.
 */
using System;
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
    [JsonTypeRegistry(typeof(NegativeValueAnnotationEffectInstance), typeof(AnnotationEffectInstance))]
    public class NegativeValueAnnotationEffectInstance : AnnotationEffectInstance
    {
        private bool IsFinished;

        public NegativeValueAnnotationEffectInstance(AnnotationInstance annotationInstance, NegativeValueAnnotationEffect effect) : base(annotationInstance, effect)
        {
        }

        override public void Update(TimeSpan interval, TimeSpan total)
        {
            if (IsFinished)
                return;

            if (this.AnnotationInstance is TextAnnotationInstance textAnnotation)
            {
                // Int is tried first, so "5" becomes "-5". "2.5" fails the int parse and goes
                // through float. Text that is not numeric stays as it is.
                if (int.TryParse(textAnnotation.Text, out int value))
                {
                    textAnnotation.Text = $"{value * -1}";
                }
                else if (float.TryParse(textAnnotation.Text, out float floatValue))
                {
                    textAnnotation.Text = $"{floatValue * -1}";
                }
            }

            // This is set even when the annotation is not text or not numeric, so the effect runs
            // only once.
            IsFinished = true;
        }
    }
}

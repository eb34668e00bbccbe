/*
 * Effect template holding a Font, paired with an instance that swaps the font of a text annotation
 * instance. The first Update inside the effect's window applies the font, and every later call
 * returns immediately.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
    [JsonTypeRegistry(typeof(FontAnnotationEffect), typeof(AnnotationEffect))]
    public class FontAnnotationEffect : AnnotationEffect
    {
        private Font font = new Font();

        public FontAnnotationEffect() : base()
        {
            Name = "Font";
        }

        public Font Font
        {
            get => font;
            set => UpdateProperty(ref font, value);
        }

        public override AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance)
        {
            return new FontAnnotationEffectInstance(annotationInstance, this);
        }
    }

    [JsonTypeRegistry(typeof(FontAnnotationEffectInstance), typeof(AnnotationEffectInstance))]
    public class FontAnnotationEffectInstance : AnnotationEffectInstance
    {
        /// <summary>
        /// Set at the end of the first Update, so later calls return at once even while the
        /// effect's window is still open.
        /// </summary>
        private bool IsFinished;
        public FontAnnotationEffectInstance(AnnotationInstance annotationInstance, FontAnnotationEffect effect) : base(annotationInstance, effect)
        {
            Font = effect.Font;
        }

        public Font Font { get; }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (IsFinished)
                return;

            // Annotation instances that are not TextAnnotationInstance are left unchanged, but the
            // effect still marks itself finished.
            if (this.AnnotationInstance is TextAnnotationInstance ti)
            {
                ti.Font = Font;
            }

            // Replacing Font on a TextAnnotationInstance disposes and refetches its font resource
            // and rebuilds its spans, all in that single call.
            IsFinished = true;
        }
    }
}

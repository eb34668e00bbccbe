/*
 * Effect template carrying a color, paired with an instance that overwrites the owning annotation
 * instance's Color on every update inside the effect's time window.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
    [JsonTypeRegistry(typeof(ColorAnnotationEffect), typeof(AnnotationEffect))]
    public class ColorAnnotationEffect : AnnotationEffect
    {
        private Color color;

        public ColorAnnotationEffect() : base()
        {
            Name = "Color";
        }

        public Color Color
        {
            get => color;
            set => UpdateProperty(ref color, value);
        }

        public override AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance)
        {
            return new ColorAnnotationEffectInstance(annotationInstance, this);
        }
    }

    [JsonTypeRegistry(typeof(ColorAnnotationEffectInstance), typeof(AnnotationEffectInstance))]
    public class ColorAnnotationEffectInstance : AnnotationEffectInstance
    {
        public ColorAnnotationEffectInstance(AnnotationInstance annotationInstance, ColorAnnotationEffect effect) : base (annotationInstance, effect)
        {
            // The color is copied when the instance is created, so changing the template
            // afterwards does not affect it.
            Color = effect.Color;
        }

        public Color Color { get; }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // The color is assigned on every qualifying frame, not once. On a
            // TextAnnotationInstance the Color setter also recolors every message span.
            AnnotationInstance.Color = Color;
        }
    }
}

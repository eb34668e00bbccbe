/*
 * Runtime state of one placed annotation, built from an Annotation template and a container. It
 * copies the template's values, creates one effect instance per template effect, and advances its
 * own elapsed clock on each Update. Total is the latest Start + Duration among the effects. Update
 * runs each effect whose window contains Elapsed, then wraps Elapsed to zero when recycling or
 * pins it at Total otherwise. Subclasses draw in Render and may extend IsFinished, and Dispose
 * releases each effect instance.
 */
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Annotations
{
    public abstract class AnnotationInstance : IDisposable
    {
        #region Fields

        /// <summary>
        /// End of the longest effect window, computed once in the constructor because Effects
        /// cannot change afterwards.
        /// </summary>
        private TimeSpan Total;

        #endregion

        #region Constructor

        protected AnnotationInstance(Annotation annotation, object container)
        {
            Container = container;
            Color = annotation.Color;
            Offset = annotation.Offset;
            IsRecycling = annotation.IsRecycling;
            PixelOffset = annotation.PixelOffset;

            var effects = new List<AnnotationEffectInstance>();
            for (var i = 0; i < annotation.Effects.Count; i++)
            {
                // Effect instances are created before the derived constructor body runs, so only
                // the values copied above are set when they receive this.
                effects.Add(annotation.Effects[i].GetInstance(this));
            }
            Effects = effects;

            RecalculateTotal();
        }
        #endregion

        #region Properties

        public virtual Color Color { get; set; }
        public object Container { get; }
        public IReadOnlyList<AnnotationEffectInstance> Effects { get; }
        public TimeSpan Elapsed { get; private set; }

        /// <summary>
        /// With no effects Total is zero, so a non-recycling instance reports finished at once,
        /// before any Update.
        /// </summary>
        public virtual bool IsFinished =>
            //not recycling and is past the total
            !IsRecycling
                && Elapsed >= Total;

        public bool IsRecycling { get; set; }
        public Vector3D Offset { get; set; }
        public Point2D PixelOffset { get; }
        public string Tag { get; set; }

        #endregion

        #region Methods

        public abstract void Render(Point2D position);

        public virtual void Dispose()
        {
            foreach (var effect in Effects)
            {
                effect?.Dispose();
            }
        }

        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
            if (IsFinished)
                return;

            Elapsed += interval;

            // Example: an effect with Start 1s and Duration 2s is updated while 1s <= Elapsed <
            // 3s. An effect with Start and Duration both zero matches the second clause, so it
            // runs on every Update.
            foreach (var effect in Effects)
            {
                //if it's time to do something
                if ((Elapsed >= effect.Start && Elapsed < effect.Start + effect.Duration) ||
                    //always update the effect if it's starting, even if it's duration is 0 (the effect might still do something other than obey the duration)
                    (effect.Start == TimeSpan.Zero && effect.Duration == TimeSpan.Zero))
                {
                    effect.Update(interval, total);
                }
            }

            // Clamps Elapsed so it never exceeds Total, or restarts it from zero when recycling.
            if (Elapsed > Total)
            {
                // Example: with Total 3s and Elapsed reaching 3.2s, recycling sets Elapsed to 0
                // and drops the extra 0.2s. Without recycling Elapsed stays at 3s, which makes
                // IsFinished true.
                Elapsed = IsRecycling ? TimeSpan.Zero : Total;
            }
        }

        private void RecalculateTotal()
        {
            if (Effects.Count > 0)
            {
                var total = Effects[0].Duration + Effects[0].Start;
                for (var i = 1; i < Effects.Count; i++)
                {
                    var effectEnd = Effects[i].Start + Effects[i].Duration;
                    if (effectEnd > total)
                    {
                        total = effectEnd;
                    }
                }

                Total = total;
            }
            else
            {
                Total = TimeSpan.Zero;
            }
        }

        #endregion
    }
}

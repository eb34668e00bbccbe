/*
 * Runtime counterpart of an AnnotationEffect that copies its Start and Duration and keeps the
 * owning AnnotationInstance. Subclasses override Update to change that instance, and by default
 * both Update and Dispose do nothing.
 */
using System;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
    public class AnnotationEffectInstance : IDisposable
    {
        #region Constructor

        protected AnnotationEffectInstance(AnnotationInstance annotationInstance, AnnotationEffect effect)
        {
            AnnotationInstance = annotationInstance;
            Duration = effect.Duration;
            Start = effect.Start;
        }
        #endregion

        #region Properties

        public AnnotationInstance AnnotationInstance { get; }
        public TimeSpan Duration { get; }
        public TimeSpan Start { get; }

        #endregion

        #region Methods

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// AnnotationInstance.Update calls this only while the instance's elapsed time lies in the
        /// effect's window, or on every update when Start and Duration are both zero.
        /// </summary>
        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
        }
        #endregion
    }

}

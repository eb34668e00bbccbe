/*
 * Template for a timed effect on an annotation. Start and Duration mark the window on the
 * instance's elapsed clock during which the effect is updated, and GetInstance creates the runtime
 * object that carries it out.
 */
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects
{
    public abstract class AnnotationEffect : Observable
    {
        #region Fields

        private TimeSpan duration;
        private TimeSpan start;

        #endregion

        #region Constructor

        protected AnnotationEffect()
        {
        }

        #endregion

        #region Properties

        public TimeSpan Duration
        {
            get => duration;
            set => UpdateProperty(ref duration, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Name { get; set; }

        public TimeSpan Start
        {
            get => start;
            set => UpdateProperty(ref start, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The AnnotationInstance constructor calls this once per effect, passing the instance
        /// while it is still being built.
        /// </summary>
        public abstract AnnotationEffectInstance GetInstance(AnnotationInstance annotationInstance);
        #endregion
    }

}

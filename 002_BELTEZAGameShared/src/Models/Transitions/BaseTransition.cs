using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Transitions
{
    /// <summary>
    /// Base of every scene and user interface transition. The first update starts the transition,
    /// each update adds its interval to <see cref="Elapsed"/>, and the transition completes once
    /// <see cref="Elapsed"/> reaches <see cref="Duration"/>.
    /// </summary>
    public abstract class BaseTransition : Observable, ITransition
    {
        #region Fields

        private Action completionAction;
        private TimeSpan duration;
        private TimeSpan elapsed;
        private Action initializationAction;
        private bool isFinished;
        private bool isStarted;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the action invoked once when the transition completes; may be null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public Action CompletionAction
        {
            get => completionAction;
            set => UpdateProperty(ref completionAction, value);
        }

        /// <summary>
        /// Gets or sets how long the transition runs.
        /// </summary>
        public virtual TimeSpan Duration
        {
            get => duration;
            set => UpdateProperty(ref duration, value);
        }

        /// <summary>
        /// Gets or sets the time the transition has run so far.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public TimeSpan Elapsed
        {
            get => elapsed;
            set => UpdateProperty(ref elapsed, value);
        }

        /// <summary>
        /// Gets or sets the action invoked once when the transition starts; may be null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public Action InitializationAction
        {
            get => initializationAction;
            set => UpdateProperty(ref initializationAction, value);
        }

        /// <summary>
        /// Gets whether the transition has completed.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public bool IsFinished
        {
            get => isFinished;
            private set => UpdateProperty(ref isFinished, value);
        }

        /// <summary>
        /// Gets the display name of the transition.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public virtual string Name => GetType().Name;

        #endregion

        #region Methods

        /// <summary>
        /// Releases the callbacks; overrides release their own resources and call this.
        /// </summary>
        public virtual void Dispose()
        {
            CompletionAction = null;
            InitializationAction = null;
        }

        /// <summary>
        /// Marks the transition finished and invokes <see cref="CompletionAction"/>.
        /// </summary>
        public void OnComplete()
        {
            IsFinished = true;
            CompletionAction?.Invoke();
        }

        /// <summary>
        /// Invokes <see cref="InitializationAction"/>; overrides call this first, then prepare
        /// what they draw.
        /// </summary>
        public virtual void OnStart()
        {
            InitializationAction?.Invoke();
        }

        /// <summary>
        /// Draws the transition; the base draws nothing.
        /// </summary>
        public virtual void Render()
        {
        }

        /// <summary>
        /// Starts the transition on the first call, then adds the interval to
        /// <see cref="Elapsed"/> and completes the transition once it reaches
        /// <see cref="Duration"/>. A zero-length first update only starts it, unless the duration
        /// is zero, in which case it also completes.
        /// </summary>
        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
            if (!isStarted)
            {
                isStarted = true;
                OnStart();
            }

            Elapsed += interval;

            // The completion action runs once, on the update that reaches the duration.
            if (!IsFinished && Elapsed >= Duration)
            {
                OnComplete();
            }
        }

        #endregion
    }
}

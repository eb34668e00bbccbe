namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;
    using System;

    /// <summary>
    /// Represents an instance of a mapped element that waits.
    /// </summary>
    [JsonTypeRegistry(typeof(WaitActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class WaitActionSequenceElementInstance : ActionSequenceElementInstance
    {
        /// <summary>
        /// Gets how long the waiting will take.
        /// </summary>
        public TimeSpan Duration
        {
            get;
            set;
        }

        /// <summary>
        /// Gets whether or not the instance is finished.
        /// </summary>
        public override bool IsFinished
        {
            get
            {
                // A zero or negative Duration is finished before any Update.
                return this.Elapsed >= this.Duration;
            }
        }

        /// <summary>
        /// Gets how long has elapsed on the instance.
        /// </summary>
        protected TimeSpan Elapsed
        {
            get;
            private set;
        }

        /// <summary>
        /// Duration is copied here, so later changes to the element leave this instance unchanged.
        /// </summary>
        public WaitActionSequenceElementInstance(WaitActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.Duration = element.Duration;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (this.IsFinished)
            {
                return;
            }

            this.Elapsed = this.Elapsed.Add(interval);
            // Clamping keeps Elapsed within Duration once the wait ends.
            if (this.Elapsed > this.Duration)
            {
                this.Elapsed = this.Duration;
            }
        }
    }
}

/*
 * Stores how long a wait step pauses the action sequence and creates the instance that counts that
 * time. The duration starts at zero, which the instance treats as already finished.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;
    using System;

    [JsonTypeRegistry(typeof(WaitActionSequenceElement), typeof(ActionSequenceElement))]
    public class WaitActionSequenceElement : ActionSequenceElement, IContiguousActionSequenceElement
    {
        /// <summary>
        /// Zero by default; the instance's IsFinished compares elapsed time against this with
        /// &gt;=.
        /// </summary>
        private TimeSpan duration;

        public TimeSpan Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.UpdateProperty(ref this.duration, value, nameof(this.Duration));
            }
        }

        public WaitActionSequenceElement()
        {
            this.Name = "Wait";
        }

        public override ActionSequenceElementInstance Generate(IBattleAction action)
        {
            return new WaitActionSequenceElementInstance(this, action);
        }
    }
}

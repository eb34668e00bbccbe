/*
 * When blocking, waits until an externally assigned Result reports finished; a non-blocking step
 * is finished from construction on. Update runs the base update, then checks Result, copies its
 * finished state and drops the reference.
 */
namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    using BELTEZA.Game.RPGCore.Agents.Battle;
    using BELTEZA.Game.Shared.Attributes;
    using System;

    [JsonTypeRegistry(typeof(ResultActionSequenceElementInstance), typeof(ActionSequenceElementInstance))]
    public class ResultActionSequenceElementInstance : ActionSequenceElementInstance
    {
        public bool IsTargetResult { get; }

        public bool IsUserResult { get; }

        /// <summary>
        /// Assigned from outside this class; Update only reads it and clears it once it finishes.
        /// </summary>
        public ActionSequenceResultInstance Result { get; set; }

        public override bool IsFinished
        {
            get
            {
                return this.isFinished;
            }
        }

        private bool isFinished = false;

        public ResultActionSequenceElementInstance(ResultActionSequenceElement element, IBattleAction action) : base(element, action)
        {
            this.IsTargetResult = element.IsTargetResult;
            this.IsUserResult = element.IsUserResult;
            // IsBlocking comes from the base class; a non-blocking result never holds up the
            // sequence.
            this.isFinished = !this.IsBlocking;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            if (this.IsBlocking)
            {
                // A null Result keeps a blocking step unfinished, so it waits until one is
                // assigned and has completed.
                if (this.Result?.IsFinished ?? false)
                {
                    this.isFinished = this.Result.IsFinished;
                    this.Result = null;
                }
            } 
        }
    }
}

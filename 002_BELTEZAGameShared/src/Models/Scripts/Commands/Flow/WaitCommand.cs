/*
 * Pauses a script for a duration given in milliseconds, optionally blocking input meanwhile.
 * Execute turns Duration into a deadline, scaled by GameAgent.UpdateTimeScalar, and sets Blocked.
 * Each Update then compares the deadline with the clock, and once it passes it clears Blocked and
 * releases input if it was blocked.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow
{
    /// <summary>
    /// A command which waits on or off in which input is perhaps stifled, such as when displaying an object.
    /// </summary>
    [JsonTypeRegistry(typeof(WaitCommand), new Type[] { typeof(Command) })]
    public class WaitCommand : FlowCommand, ISystemCommand
    {
        #region Database Columns

        private VariableOrValue duration = 1000;
        private bool isBlockingInput = true;

        // Wall-clock deadline set by Execute; Update compares it with DateTime.Now.
        private DateTime DelayUntil = DateTime.MinValue;

        #endregion

        #region Properties

        private bool Blocked { get; set; } = false;

        /// <summary>
        /// An expression that is evaluated as an integer and is the duration of this wait command, in milliseconds.
        /// </summary>
        public VariableOrValue Duration
        {
            get => this.duration;
            set => UpdateProperty(ref this.duration, value);
        }

        /// <summary>
        /// Whether input is blocked while this command is executing.
        /// </summary>
        public bool IsBlockingInput
        {
            get => this.isBlockingInput;
            set => UpdateProperty(ref this.isBlockingInput, value);
        }

        // Write-only: converts a TimeSpan to whole milliseconds, dropping any fraction (1.9 ms
        // becomes 1), and stores the result in Duration.
        [Obsolete]
        public TimeSpan Wait
        {
            set
            {
                this.Duration = (VariableOrValue)(int)value.TotalMilliseconds;
            }
        }

        #endregion Properties

        #region Overrides

        // Owning containers keep forwarding Update while this is true and step past this command
        // once it turns false.
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking { get => this.Blocked; }

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Wait";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Wait";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => WaitCommandOrder;

        #endregion Overrides

        public override void Execute(object? parameter)
        {
            // The evaluated milliseconds are divided by GameAgent.UpdateTimeScalar before being
            // added to the current time. A Duration of 1000 with a scalar of 2 gives a 500 ms
            // wait.
            this.DelayUntil = DateTime.Now.AddMilliseconds((double)(this.Duration.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables) / GameAgent.UpdateTimeScalar));

            if (this.IsBlockingInput)
            {
                BlockInput();
            }

            // Set after the deadline is computed, so the first check by the owner sees the command
            // as blocking even when Duration is 0. Update then releases it.
            this.Blocked = true;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // Re-derived on every update from the deadline, so it turns false on the first Update
            // after the time has passed.
            this.Blocked = this.DelayUntil > DateTime.Now;

            if (!this.Blocked && this.IsBlockingInput)
            {
                UnblockInput();
            }
        }
    }
}

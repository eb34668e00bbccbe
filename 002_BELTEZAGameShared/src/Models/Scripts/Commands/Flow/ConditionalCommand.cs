/*
 * Runs an if/then/else step in a script: Execute tests every condition against the parameter,
 * copies either SuccessCommands or FailureCommands into CurrentCommands, and then steps through
 * that copy. ExecuteCommands advances the CurrentCommand cursor. It stops when a child reports
 * Blocking, when a break command is reached, when the per-call time budget runs out, or when the
 * branch ends. While a child is pending, this command reports Blocking itself, so its owner keeps
 * calling Update. Update measures elapsed time and resumes ExecuteCommands where it left off.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow
{
    /// <summary>
    /// A command which evaluates an expression and executes its child commands accordingly.
    /// </summary>
    [JsonTypeRegistry(typeof(ConditionalCommand), new Type[] { typeof(Command) })]
    public class ConditionalCommand : FlowCommand, IContainerCommand, ISystemCommand
    {
        private ObservableCollection<Condition> conditions = new ObservableCollection<Condition>();
        private Command currentCommand;
        private ObservableCollection<Command> failureCommands = new ObservableCollection<Command>();
        private Command nextCommand;
        private Command priorCommand;
        private ObservableCollection<Command> successCommands = new ObservableCollection<Command>();

        #region Properties

        /// <summary>
        /// Returns every command this container owns.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public IEnumerable<Command> Children
        {
            get
            {
                // Direct children come first in order, with success commands before failure
                // commands, and descendants of nested containers follow after them.
                var children = new List<Command>(this.SuccessCommands);
                children.AddRange(this.FailureCommands);

                var containerChildren = new List<Command>();

                // A nested container's Children already includes its own descendants, so expanding
                // one level here covers the whole subtree. Those descendants are appended after
                // all direct children, not placed next to their parent.
                foreach (var child in children)
                {
                    if (child is IContainerCommand containerCommand)
                    {
                        containerChildren.AddRange(containerCommand.Children);
                    }
                }

                children.AddRange(containerChildren);

                return children;
            }
        }

        /// <summary>
        /// The set of conditions needed to be met for the SuccessCommands to execute; otherwise, the FailureCommands will execute.
        /// </summary>
        public ObservableCollection<Condition> Conditions
        {
            get => this.conditions;
            set => UpdateProperty(ref this.conditions, value);
        }


        /// <summary>
        /// The current command that is executing.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public Command CurrentCommand
        {
            get => this.currentCommand;
            protected set
            {
                // Assigning a different command moves the old current command into priorCommand.
                // Assigning the same command leaves priorCommand untouched.
                if (this.currentCommand != value)
                {
                    this.priorCommand = this.currentCommand;
                    this.currentCommand = value;
                }
            }
        }

        /// <summary>
        /// The collection of commands which are only executed when the required conditions are NOT met.
        /// </summary>
        public ObservableCollection<Command> FailureCommands
        {
            get => this.failureCommands;
            set => UpdateProperty(ref this.failureCommands, value);
        }

        /// <summary>
        /// The next command to be executed if any.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public Command NextCommand
        {
            // When the running child is itself a container with a pending next step, that nested
            // step is reported, so callers see the innermost position.
            get => (this.CurrentCommand is IContainerCommand containerCommand && containerCommand.NextCommand != null) ? containerCommand.NextCommand : this.nextCommand;
            set => this.nextCommand = value;
        }

        /// <summary>
        /// The prior command which was executed.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public Command PriorCommand
        {
            // Mirrors NextCommand: an inner container's prior command takes precedence over this
            // container's own.
            get => (this.CurrentCommand is IContainerCommand containerCommand && containerCommand.PriorCommand != null) ? containerCommand.PriorCommand : this.priorCommand;
            set => this.priorCommand = value;
        }

        /// <summary>
        /// The collection of commands which are only executed when the required conditions ARE met.
        /// </summary>
        public ObservableCollection<Command> SuccessCommands
        {
            get => this.successCommands;
            set => UpdateProperty(ref this.successCommands, value);
        }


        #endregion

        #region Overrides 

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking
        {
            // Stays true while any child in the chosen branch is still pending. That is what keeps
            // the owner calling Update until the branch finishes.
            get => this.CurrentCommand != null;
        }

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Conditional";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override bool IsEditorStandalone => true;

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Conditional (If/Then/Else)";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ConditionalCommandOrder;

        #endregion Overrides

        #region Execution Variables

        // A copy of the chosen branch, not the editable collection itself. It is null when no
        // branch is running, and Update uses that to skip work.
        protected List<Command> CurrentCommands { get; set; } = null;
        // DateTime.MinValue marks "not timed yet", so the first UpdateTimeVariables call only
        // records a start time.
        DateTime LastUpdated = DateTime.MinValue;

        TimeSpan Interval, Total;

        object Parameter;

        #endregion

        public override void Execute(object? parameter)
        {
            // Clearing CurrentCommand through its setter copies the old value into priorCommand.
            // The explicit PriorCommand = null after it is needed to wipe that too.
            this.CurrentCommand = null;
            this.NextCommand = null;
            this.PriorCommand = null;
            this.CurrentCommands = null;
            this.LastUpdated = DateTime.MinValue;
            this.Interval = this.Total = TimeSpan.Zero;

            // Store the parameter
            this.Parameter = parameter;

            // Update time variables
            UpdateTimeVariables();

            // Conditions are combined with AND and checking stops at the first false one. An empty
            // Conditions list leaves this true, so the success branch runs.
            var conditionsMet = true;

            // Ensure each condition is met
            foreach (var condition in this.Conditions)
            {
                if (!condition.Evaluate(this.Parameter))
                {
                    conditionsMet = false;
                    break;
                }
            }

            // Fetch the commands based upon whether the conditions are met
            if (conditionsMet)
            {
                // Copying the list means later edits to SuccessCommands or FailureCommands cannot
                // shift indexes during a run.
                this.CurrentCommands = new(this.SuccessCommands);
            }
            else
            {
                this.CurrentCommands = new(this.FailureCommands);
            }

            // Initiate the command handling
            this.CurrentCommand = this.CurrentCommands.OptimizedFirstOrDefault();
            // Overrides the prior value the setter just recorded (null), so the first child's
            // prior command is this conditional.
            this.PriorCommand = this;
            this.NextCommand = this.CurrentCommands.Count > 1 ? this.CurrentCommands[1] : null;

            // A break command in first position ends the branch before anything runs.
            if (this.CurrentCommand?.IsBreakCommand ?? false)
            {
                this.CurrentCommand = null;
                this.NextCommand = null;
                this.PriorCommand = null;
                return;
            }

            // The first child is executed here. ExecuteCommands then continues through any
            // following non-blocking children in the same call.
            this.CurrentCommand?.Execute(this.Parameter);

            ExecuteCommands();
        }

        public void Reset()
        {
            // Reset the underlying current command
            (this.CurrentCommand as IContainerCommand)?.Reset();

            // CurrentCommands is left as is, but with CurrentCommand null a later ExecuteCommands
            // loop exits at once.
            this.CurrentCommand = null;
            this.NextCommand = null;
            this.PriorCommand = null;
        }


        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            UpdateTimeVariables();

            // Only resumes while a branch is in progress. Once the branch ends, CurrentCommands is
            // null and Update does nothing further.
            if (this.CurrentCommands != null)
            {
                ExecuteCommands();
            }
        }

        void ExecuteCommands()
        {
            // Wall-clock start of this pass, compared with GameAgent.MaximumScriptHandlerTime so
            // that a long run of instant commands is split across several updates.
            var started = DateTime.Now;

            while (this.CurrentCommand != null)
            {
                // A blocking child gets this container's own Interval and Total, not the values
                // passed to Update. The loop then stops until the next update.
                if (this.CurrentCommand.Blocking)
                {
                    this.CurrentCommand.Update(this.Interval, this.Total);

                    break;
                }

                var runTime = (DateTime.Now - started);

                if (runTime >= GameAgent.MaximumScriptHandlerTime)
                {
                    break;
                }

                // Finds the cursor's position and steps one past it. With [A, B, C] and B current,
                // currIndex is 2, so C becomes current and NextCommand is null because 3 is not
                // below 3.
                var currIndex = this.CurrentCommands.IndexOf(this.CurrentCommand) + 1;

                if (currIndex < this.CurrentCommands.Count)
                {
                    this.CurrentCommand = this.CurrentCommands[currIndex];
                    this.NextCommand = currIndex + 1 < this.CurrentCommands.Count ? this.CurrentCommands[currIndex + 1] : null;

                    if (this.CurrentCommand.IsBreakCommand)
                    {
                        this.CurrentCommand = null;
                        this.NextCommand = null;
                        this.PriorCommand = null;

                        break;
                    }

                    this.CurrentCommand?.Execute(this.Parameter);
                }
                else
                {
                    // The branch is finished. Nulling CurrentCommands stops Update from resuming,
                    // and Blocking turns false.
                    this.CurrentCommand = null;
                    this.NextCommand = null;
                    this.PriorCommand = null;
                    this.CurrentCommands = null;
                }
            }
        }
        private void UpdateTimeVariables()
        {
            // Interval is the wall-clock gap since the previous call, and Total is their sum.
            // Calls at 0 ms, 16 ms and 33 ms give Interval 16 then 17, and Total 16 then 33.
            if (this.LastUpdated != DateTime.MinValue)
            {
                this.Interval = DateTime.Now - this.LastUpdated;
                this.Total += this.Interval;
            }

            this.LastUpdated = DateTime.Now;
        }
    }
}

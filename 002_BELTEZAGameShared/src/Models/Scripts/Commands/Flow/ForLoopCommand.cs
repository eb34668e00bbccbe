/*
 * Runs its Commands list repeatedly, once per value of a counter. Execute resolves Start, End and
 * Increment to integers once, using the parameter's local variables when it is an
 * ILocalDataSource, plus the global variables. It then starts the first pass. ExecuteCommands
 * advances the cursor through the body in the same way as the conditional command. When the body
 * ends, it adds the increment and restarts the body from its first command for as long as the
 * counter stays within the end. Update measures elapsed time and resumes after a blocking child.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow
{
    /// <summary>
    /// A data command which implements a fixed-repetition for-loop wherein the Commands are reinitialized for each iteration.
    /// </summary>
    [JsonTypeRegistry(typeof(ForLoopCommand), new Type[] { typeof(Command) })]
    public class ForLoopCommand : FlowCommand, ISystemCommand, IContainerCommand
    {
        #region Database Columns

        private ObservableCollection<Command> commands = new ObservableCollection<Command>();
        // The defaults loop over 0 to 5 inclusive in steps of 1, which is six passes.
        private VariableOrValue end = 5;
        private VariableOrValue increment = 1;
        private VariableOrValue start = 0;

        #endregion

        // Cursor into Commands; null when no pass is running, which is what Blocking reports.
        private Command currentCommand;
        private Command nextCommand;
        private Command priorCommand;

        #region Properties

        /// <summary>
        /// Returns every command this container owns.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public IEnumerable<Command> Children
        {
            // Lists direct commands first, then every descendant of nested containers, since each
            // nested Children is already recursive.
            get
            {
                var children = new List<Command>(this.Commands);

                var containerChildren = new List<Command>();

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
        /// The set of commands to be executed on each iteration of the loop.
        /// </summary>
        public ObservableCollection<Command> Commands
        {
            get => this.commands;
            set => UpdateProperty(ref this.commands, value);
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
                // Assigning a new command records the outgoing one as priorCommand; assigning the
                // same command does nothing.
                if (this.currentCommand != value)
                {
                    this.priorCommand = this.currentCommand;
                    this.currentCommand = value;
                }
            }
        }

        /// <summary>
        /// The prior command which was executed.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public Command PriorCommand
        {
            // Reports a nested container's prior or next step when it has one, so callers see the
            // innermost position.
            get => (this.CurrentCommand is IContainerCommand containerCommand && containerCommand.PriorCommand != null) ? containerCommand.PriorCommand : this.priorCommand;
            set => this.priorCommand = value;
        }

        /// <summary>
        /// The next command to be executed if any.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public Command NextCommand
        {
            get => (this.CurrentCommand is IContainerCommand containerCommand && containerCommand.NextCommand != null) ? containerCommand.NextCommand : this.nextCommand;
            set => this.nextCommand = value;
        }

        /// <summary>
        /// The number at which the end for-loop stops looping; including this as its valid input.
        /// </summary>
        public VariableOrValue End
        {
            get => this.end;
            set => UpdateProperty(ref this.end, value);
        }

        /// <summary>
        /// The amount added to the loop counter after each iteration; a negative increment counts down towards the end.
        /// </summary>
        public VariableOrValue Increment
        {
            get => this.increment;
            set => UpdateProperty(ref this.increment, value);
        }

        /// <summary>
        /// The number at which the for-loop begins to iterate from.
        /// </summary>
        public VariableOrValue Start
        {
            get => this.start;
            set => UpdateProperty(ref this.start, value);
        }
        #endregion

        #region Overrides 

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking
        {
            // True for the whole run of the loop, including between passes, until the counter
            // leaves the range or a break command clears the cursor.
            get => this.CurrentCommand != null;
        }

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Fixed Loop";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Fixed Loop";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ForLoopCommandOrder;

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Looping";

        #endregion Overrides

        #region Execution Variables

        // Execution Variables
        DateTime LastUpdated { get; set; } = DateTime.MinValue;

        TimeSpan Interval, Total;

        object Parameter;

        // Resolved once per Execute. Variable changes made by the body do not move the end or the
        // step of a loop that is already running.
        int ActualEnd;
        int ActualIncrement;

        // The loop counter. It starts at the resolved Start value and is advanced by
        // ActualIncrement after each full pass.
        int LoopIteration;

        #endregion

        public override void Execute(object? parameter)
        {
            // Clearing CurrentCommand through its setter sets priorCommand from the old value, so
            // PriorCommand is nulled after it.
            this.CurrentCommand = null;
            this.NextCommand = null;
            this.PriorCommand = null;
            this.LastUpdated = DateTime.MinValue;
            this.Interval = this.Total = TimeSpan.Zero;

            // Store the parameter
            this.Parameter = parameter;

            // Local variables come from the parameter only when it is an ILocalDataSource.
            // Otherwise null is passed for them and the global variables are passed too.
            this.LoopIteration = this.Start.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
            this.ActualEnd = this.End.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);
            this.ActualIncrement = this.Increment.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

            UpdateTimeVariables();

            // The range is checked before the first pass, so a start already past the end runs the
            // body zero times.
            if (AreLoopConditionsMet())
            {
                this.CurrentCommand = this.Commands.OptimizedFirstOrDefault();
                // The first command of the first pass sees this loop as its prior command.
                this.PriorCommand = this;
                this.NextCommand = this.Commands.Count > 1 ? this.Commands[1] : null;

                // A break command at the head of the body ends the loop before any pass runs.
                if (this.CurrentCommand?.IsBreakCommand ?? false)
                {
                    this.CurrentCommand = null;
                    this.NextCommand = null;
                    this.PriorCommand = null;
                    return;
                }

                this.CurrentCommand?.Execute(this.Parameter);

                ExecuteCommands();
            }
        }

        public void Reset()
        {
            // Reset the underlying current command
            (this.CurrentCommand as IContainerCommand)?.Reset();

            this.CurrentCommand = null;
            this.NextCommand = null;
            this.PriorCommand = null;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            UpdateTimeVariables();

            // Checks Commands rather than the cursor. When no pass is pending, ExecuteCommands
            // finds CurrentCommand null and returns at once.
            if (this.Commands != null)
            {
                ExecuteCommands();
            }
        }

        // The end value is inclusive and the sign of the step picks the direction. Start 0, end 5,
        // step 1 gives 0 through 5, six passes. Start 5, end 0, step -2 gives 5, 3 and 1. A step
        // of 0 meets neither test, so the body never runs.
        private bool AreLoopConditionsMet() => ((this.ActualIncrement > 0 && this.LoopIteration <= this.ActualEnd) || (this.ActualIncrement < 0 && this.LoopIteration >= this.ActualEnd));

        private void ExecuteCommands()
        {
            // The time budget covers this call only, across any number of passes, so many quick
            // passes are spread over several updates.
            var started = DateTime.Now;

            while (this.CurrentCommand != null)
            {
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

                // Steps one past the cursor's position in Commands. Reaching Count means the pass
                // is over.
                var currIndex = this.Commands.IndexOf(this.CurrentCommand) + 1;

                if (currIndex < this.Commands.Count)
                {
                    this.CurrentCommand = this.Commands[currIndex];
                    this.NextCommand = currIndex + 1 < this.Commands.Count ? this.Commands[currIndex + 1] : null;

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
                    // The counter moves only once a whole pass has finished. A pass interrupted by
                    // a blocking child resumes on a later update with the same counter.
                    this.LoopIteration += this.ActualIncrement;

                    if (AreLoopConditionsMet())
                    {
                        // Starts the next pass from the first command and executes it immediately,
                        // within the same time budget.
                        this.CurrentCommand = this.Commands.OptimizedFirstOrDefault();

                        if (this.CurrentCommand?.IsBreakCommand ?? false)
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
                        // The range is exhausted. Clearing the cursor makes Blocking false, so the
                        // owner moves on.
                        this.CurrentCommand = null;
                        this.NextCommand = null;
                        this.PriorCommand = null;
                    }
                }
            }
        }

        private void UpdateTimeVariables()
        {
            // The first call after Execute only records the time. Later calls add the wall-clock
            // gap to Total, for example 16 ms after 16 ms of play gives a Total of 32.
            if (this.LastUpdated != DateTime.MinValue)
            {
                this.Interval = DateTime.Now - this.LastUpdated;
                this.Total += this.Interval;
            }

            this.LastUpdated = DateTime.Now;
        }
    }
}

/*
 * Repeats its Commands list for as long as all of its Conditions hold. Execute stores the
 * parameter, tests the conditions and starts the first pass. ExecuteCommands advances a cursor
 * through the body, stops for blocking children or when the time budget runs out, and re-tests the
 * conditions at the end of each pass before restarting from the first command. Update measures
 * elapsed time and resumes the loop where it stopped.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow
{
    /// <summary>
    /// A data command which implements a conditional while-loop wherein the Commands are reinitialized for each iteration.
    /// </summary>
    [JsonTypeRegistry(typeof(WhileLoopCommand), new Type[] { typeof(Command) })]
    public class WhileLoopCommand : FlowCommand, ISystemCommand, IContainerCommand
    {
        #region Database Columns

        private ObservableCollection<Command> commands = new ObservableCollection<Command>();
        // Tested before every pass, including the first, against the parameter given to Execute.
        private ObservableCollection<Condition> conditions = new ObservableCollection<Condition>();

        #endregion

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
            // Lists direct commands, then the descendants of any nested containers. Each nested
            // Children is already recursive.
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
        /// The set of conditions to be evaluated for each iteration of the loop.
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
                // A change of command records the outgoing one as priorCommand; assigning the same
                // command leaves it unchanged.
                if (this.currentCommand != value)
                {
                    this.priorCommand = this.currentCommand;
                    this.currentCommand = value;
                }
            }
        }

        /// <summary>
        /// The next command to be executed if any.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public Command NextCommand
        {
            // Defers to a nested container's next or prior step when one exists, so the innermost
            // position is reported.
            get => (this.CurrentCommand is IContainerCommand containerCommand && containerCommand.NextCommand != null) ? containerCommand.NextCommand : this.nextCommand;
            set => this.nextCommand = value;
        }

        /// <summary>
        /// The prior command which was executed.
        /// </summary>
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public Command PriorCommand
        {
            get => (this.CurrentCommand is IContainerCommand containerCommand && containerCommand.PriorCommand != null) ? containerCommand.PriorCommand : this.priorCommand;
            set => this.priorCommand = value;
        }
        #endregion

        #region Overrides 

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking
        {
            // Remains true through every pass, and between passes, until the conditions fail or a
            // break command clears the cursor.
            get => this.CurrentCommand != null;
        }

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Conditional Loop";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Conditional Loop";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => WhileLoopCommandOrder;

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Looping";

        #endregion Overrides

        #region Execution Variables

        // Execution Variables
        DateTime LastUpdated { get; set; } = DateTime.MinValue;

        TimeSpan Interval, Total;

        object Parameter;

        #endregion

        // Each Execute starts fresh: the cursor, the timing and the stored parameter are all
        // replaced.
        public override void Execute(object? parameter)
        {
            this.CurrentCommand = null;
            this.NextCommand = null;
            this.PriorCommand = null;
            this.LastUpdated = DateTime.MinValue;
            this.Interval = this.Total = TimeSpan.Zero;

            // Store the parameter
            this.Parameter = parameter;

            // Only records the start time here, because LastUpdated was just reset to MinValue.
            UpdateTimeVariables();

            // Conditions that fail at the start mean the body never runs and the command is not
            // blocking.
            if (AreConditionsSatisfied())
            {
                this.CurrentCommand = this.Commands.OptimizedFirstOrDefault();
                this.PriorCommand = this;
                this.NextCommand = this.Commands.Count > 1 ? this.Commands[1] : null;

                // A break command at the head of the body stops the loop before any pass.
                if (this.CurrentCommand?.IsBreakCommand ?? false)
                {
                    this.CurrentCommand = null;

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

            // Checks Commands rather than the cursor. With no pass pending, ExecuteCommands
            // returns as soon as it sees CurrentCommand is null.
            if (this.Commands != null)
            {
                ExecuteCommands();
            }
        }

        private void ExecuteCommands()
        {
            var started = DateTime.Now;

            // Every command in a pass runs in this loop until one blocks, the budget set by
            // GameAgent.MaximumScriptHandlerTime is used up, or the loop ends.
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

                // Advances one past the cursor's position. With [A, B] and B current, currIndex is
                // 2, which equals Count, so the pass is over.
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
                    // Conditions are re-tested only between full passes, never in the middle of
                    // one, so changes made by the body take effect at the next pass.
                    if (AreConditionsSatisfied())
                    {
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
                        // The conditions no longer hold. Clearing the cursor lets the owner move
                        // past this loop.
                        this.CurrentCommand = null;
                        this.NextCommand = null;
                        this.PriorCommand = null;
                    }
                }
            }
        }

        // All conditions must hold, and testing stops at the first failure. An empty list counts
        // as satisfied, so the body repeats until a break command is reached, and nothing else in
        // this class ends it.
        private bool AreConditionsSatisfied()
        {
            for (var intCondition = 0; intCondition < this.Conditions.Count; intCondition++)
            {
                // A null entry in Conditions counts as a failed condition rather than being
                // skipped.
                if (!(this.Conditions[intCondition]?.Evaluate(this.Parameter) ?? false))
                {
                    return false;
                }
            }

            return true;
        }

        private void UpdateTimeVariables()
        {
            // Interval is the wall-clock time since the last call, and Total keeps a running sum
            // of those gaps from Execute onward.
            if (this.LastUpdated != DateTime.MinValue)
            {
                this.Interval = DateTime.Now - this.LastUpdated;
                this.Total += this.Interval;
            }

            this.LastUpdated = DateTime.Now;
        }
    }
}

/*
 * Runs an ordered list of child commands as one command and can spread the run over several
 * frames. Execute resets the cursor and timing, runs the first child, then calls ExecuteCommands
 * to step forward through the rest. When the current child reports Blocking, the walk forwards
 * Update to that child and returns, and Blocking on this block stays true while any child is
 * current, so an enclosing block pauses on it too. The walk also stops once a call has used
 * GameAgent.MaximumScriptHandlerTime, and it ends the whole block when it reaches a child whose
 * IsBreakCommand is true. Interval and Total are measured here from the wall clock between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;

[JsonTypeRegistry(typeof(CodeBlockCommand), typeof(Command))]
public class CodeBlockCommand : FlowCommand, IContainerCommand, ISystemCommand
{
    private string comment;
    private ObservableCollection<Command> commands = new ObservableCollection<Command>();
    private Command currentCommand;
    private bool isCommented = false;
    /// <summary>
    /// MinValue means no time has been stamped yet, so the first UpdateTimeVariables call only
    /// records the clock.
    /// </summary>
    private DateTime LastUpdated = DateTime.MinValue;
    private Command nextCommand;
    private Command priorCommand;

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public IEnumerable<Command> Children
    {
        get
        {
            // The direct children come first, followed by everything each container child reports.
            // For [A, B] where B is a block holding C and D, the result is A, B, C, D.
            List<Command> children = new List<Command>(Commands);
            List<Command> grandChildren = new List<Command>();

            foreach (var child in children)
                if (child is IContainerCommand container)
                    grandChildren.AddRange(container.Children);

            children.AddRange(grandChildren);

            return children;
        }
    }

    public ObservableCollection<Command> Commands
    {
        get => commands;
        set => UpdateProperty(ref commands, value);
    }

    public string Comment
    {
        get => comment;
        set => UpdateProperty(ref comment, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public Command CurrentCommand
    {
        get => currentCommand;
        // PriorCommand is recorded only when the value really changes, so assigning the same
        // command twice does not overwrite the history.
        protected set
        {
            if (currentCommand != value)
            {
                priorCommand = currentCommand;
                currentCommand = value;
            }
        }
    }

    private TimeSpan Interval;

    public bool IsCommented
    {
        get => isCommented;
        set => UpdateProperty(ref isCommented, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override bool Blocking => CurrentCommand != null;

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Code Block";

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public Command NextCommand
    {
        get
        {
            // The innermost running container answers first, so navigation follows the deepest
            // active block and falls back to this block's own field.
            var nestedContainer = CurrentCommand as IContainerCommand;

            return nestedContainer?.NextCommand != null ? nestedContainer.NextCommand : nextCommand;
        }
        set => nextCommand = value;
    }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Text.Json.Serialization.JsonIgnore]
    public Command PriorCommand
    {
        get
        {
            var nestedContainer = CurrentCommand as IContainerCommand;

            return nestedContainer?.PriorCommand != null ? nestedContainer.PriorCommand : priorCommand;
        }
        set => priorCommand = value;
    }

    public override string Name => "Code Block";

    public override int SortOrder => CodeBlockCommandOrder;

    private TimeSpan Total;

    private object Parameter;

    /// <summary>
    /// A commented block only clears its cursor, so it reports not Blocking and none of its
    /// children run.
    /// </summary>
    public override void Execute(object parameter)
    {
        if (!IsCommented)
        {
            // All state is cleared so that a re-run of the same block starts from the top with
            // fresh timing.
            CurrentCommand = null;
            NextCommand = null;
            PriorCommand = null;
            LastUpdated = DateTime.MinValue;
            Interval = Total = TimeSpan.Zero;
            Parameter = parameter;

            // LastUpdated was just reset to MinValue, so this call only stamps the start time and
            // Interval stays zero.
            UpdateTimeVariables();

            CurrentCommand = Commands.OptimizedFirstOrDefault();
            // This overrides the null that the CurrentCommand setter recorded, so the block itself
            // is reported as the prior step.
            PriorCommand = this;
            NextCommand = Commands.Count > 1 ? Commands[1] : null;

            // A break in the first slot ends the block at once, and no child is executed.
            if (CurrentCommand?.IsBreakCommand ?? false)
            {
                CurrentCommand = null;
                NextCommand = null;
                PriorCommand = null;
            }
            else
            {
                // The first child runs, and ExecuteCommands then continues through any
                // non-blocking children within the same call.
                CurrentCommand?.Execute(Parameter);
                ExecuteCommands();
            }
        }
        else
        {
            CurrentCommand = null;
        }
    }

    /// <summary>
    /// The nested container is reset first, so a stopped block leaves no inner cursor running.
    /// </summary>
    public void Reset()
    {
        (CurrentCommand as IContainerCommand)?.Reset();
        CurrentCommand = null;
        NextCommand = null;
        PriorCommand = null;
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        base.Update(interval, total);

        UpdateTimeVariables();

        // Each Update resumes the walk from the saved CurrentCommand.
        if (Commands != null) ExecuteCommands();
    }

    private void ExecuteCommands()
    {
        var entryTime = DateTime.Now;

        while (CurrentCommand != null)
        {
            // A blocking child gets this frame's timing and the walk pauses. The next Update tests
            // the same child again.
            if (CurrentCommand.Blocking)
            {
                CurrentCommand.Update(Interval, Total);
                return;
            }

            // Once the per-call time budget is used up, the walk pauses and resumes from the same
            // child on the next Update.
            if (DateTime.Now - entryTime >= GameAgent.MaximumScriptHandlerTime) return;

            // The position is found by searching Commands at every step. For example, a current
            // child at index 2 of 5 gives nextIndex 3, and NextCommand becomes index 4.
            int nextIndex = Commands.IndexOf(CurrentCommand) + 1;

            if (nextIndex < Commands.Count)
            {
                CurrentCommand = Commands[nextIndex];
                NextCommand = nextIndex + 1 < Commands.Count ? Commands[nextIndex + 1] : null;

                // The break child itself is never executed; reaching it clears the cursor and ends
                // the block.
                if (CurrentCommand.IsBreakCommand)
                {
                    CurrentCommand = null;
                    NextCommand = null;
                    PriorCommand = null;
                    return;
                }

                CurrentCommand?.Execute(Parameter);
            }
            else
            {
                // Moving past the last child ends the walk and clears the cursor.
                CurrentCommand = null;
                NextCommand = null;
                PriorCommand = null;
            }
        }
    }

    /// <summary>
    /// If stamps are taken at 0 ms, 16 ms and 40 ms, Interval goes 16 ms then 24 ms, and Total
    /// reaches 40 ms.
    /// </summary>
    private void UpdateTimeVariables()
    {
        if (LastUpdated != DateTime.MinValue)
        {
            Interval = DateTime.Now - LastUpdated;
            Total += Interval;
        }

        LastUpdated = DateTime.Now;
    }
}

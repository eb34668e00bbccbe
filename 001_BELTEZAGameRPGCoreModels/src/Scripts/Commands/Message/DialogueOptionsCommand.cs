/*
 * Runs a dialogue choice. Execute resets per-run state, can block input and party movement, and
 * passes this command to a newly composed dialogue instance that it registers with the current
 * scene's user interface controller. Later Update calls wait for a registered response. They then
 * pick the chosen option's command list, or CanceledCommands when the response has no value, and
 * play it as a nested script. ExecuteCommands steps through that list, stopping at blocking
 * commands or when the per-call time budget runs out. FinalizeCommand clears the run and turns
 * Blocking off.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Message;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Message;

[JsonTypeRegistry(typeof(DialogueOptionsCommand), typeof(Shared.Models.Scripts.Command))]
public class DialogueOptionsCommand : MessageCommand, IContainerCommand, ISystemCommand
{
    /// <summary>
    /// Commands played when the registered response has no value, as opposed to an option index.
    /// </summary>
    private BulkObservableCollection<Shared.Models.Scripts.Command> canceledCommands = new();
    private Shared.Models.Scripts.Command currentCommand;
    private Shared.Models.Scripts.Command nextCommand;
    private Shared.Models.Scripts.Command priorCommand;
    /// <summary>
    /// True from Execute until FinalizeCommand; this is the value Blocking reports.
    /// </summary>
    private bool isBlocking = true;

    /// <summary>
    /// Elapsed times measured by UpdateTimeVariables and passed to a blocking child's Update; they
    /// are not the interval and total handed to this command's own Update.
    /// </summary>
    private TimeSpan Interval;
    private TimeSpan Total;
    private DateTime LastUpdated { get; set; } = DateTime.MinValue;
    private object Parameter;

    public BulkObservableCollection<Shared.Models.Scripts.Command> CanceledCommands
    {
        get => canceledCommands;
        set => UpdateProperty(ref canceledCommands, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Shared.Models.Scripts.Command CurrentCommand
    {
        get => currentCommand;
        // Switching to a different command remembers the old one as the prior command; assigning
        // the same command leaves the prior untouched.
        protected set
        {
            if (currentCommand == value)
                return;

            priorCommand = currentCommand;
            currentCommand = value;
        }
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Shared.Models.Scripts.Command NextCommand
    {
        // When the current child is itself a container with a non-null next command, that
        // innermost value is reported instead of this list's.
        get
        {
            if (CurrentCommand is IContainerCommand { NextCommand: { } })
                return ((IContainerCommand)CurrentCommand).NextCommand;

            return nextCommand;
        }
        set => nextCommand = value;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Shared.Models.Scripts.Command PriorCommand
    {
        // Same delegation as NextCommand: a nested container's non-null prior command wins over
        // this command's own.
        get
        {
            if (CurrentCommand is IContainerCommand { PriorCommand: { } })
                return ((IContainerCommand)CurrentCommand).PriorCommand;

            return priorCommand;
        }
        set => priorCommand = value;
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool Blocking => isBlocking;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Display Dialogue Options";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Display Dialogue Options";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => DialogueOptionsCommandOrder;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public IEnumerable<Shared.Models.Scripts.Command> Children
    {
        // Collects every option's commands in option order, then appends the Children of any of
        // them that are containers. The nested children come after all top-level ones rather than
        // beside their parent, and CanceledCommands are not included.
        get
        {
            var children = new List<Shared.Models.Scripts.Command>();

            for (var x = 0; x < Options.Count; x++)
                children.AddRange(Options[x].Commands);

            var tempContainer = new List<Shared.Models.Scripts.Command>();

            foreach (var child in children)
            {
                if (child is IContainerCommand childContainerCommand)
                    tempContainer.AddRange(childContainerCommand.Children);
            }

            children.AddRange(tempContainer);

            return children;
        }
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public List<Shared.Models.Scripts.Command> CurrentCommands { get; private set; }

    public override void Execute(object parameter)
    {
        // Clears state from any earlier run so the command can be executed again.
        currentCommand = default;
        nextCommand = default;
        priorCommand = default;
        CurrentCommands = default;

        LocalDataSource = parameter as ILocalDataSource;
        LastUpdated = DateTime.MinValue;
        Interval = Total = TimeSpan.Zero;
        Parameter = parameter;
        isBlocking = true;
        IsResponseRegistered = false;
        Response = default;

        if (IsBlockingInput)
        {
            BlockInput();

            // Zeroes each active member's intended movement so no one keeps moving while input is
            // blocked.
            for (var x = 0; x < RPGAgent.Party.ActiveMembers.Count; x++)
                RPGAgent.Party.ActiveMembers[x].IntendedMovement = Shared.Models.Natives.Vector3D.Zero;
        }

        // A fresh dialogue instance is composed on each run and loaded with this command before it
        // is registered.
        DialogueInstance = GameAgent.Composer.CreateNew<IDialogueInstance>();
        DialogueInstance.Load(this);

        GameAgent.SceneEngine.Current.UserInterfaceController.Register(DialogueInstance);
    }

    public void Reset()
    {
        (CurrentCommand as IContainerCommand)?.Reset();

        currentCommand = default;
        nextCommand = default;
        priorCommand = default;
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        // Once a list is chosen, each update measures elapsed time and continues playing it.
        if (CurrentCommands is not null)
        {
            UpdateTimeVariables();
            ExecuteCommands();
        }
        else if (IsResponseRegistered)
        {
            // No value selects CanceledCommands, and an index inside Options selects that option's
            // commands. An out-of-range index leaves CurrentCommands null, so with three options a
            // response of 3 or -1 finalizes at once.
            if (!Response.HasValue)
                CurrentCommands = new List<Shared.Models.Scripts.Command>(CanceledCommands);
            else if (Response.Value >= 0 && Response.Value < Options.Count)
                CurrentCommands = new List<Shared.Models.Scripts.Command>(Options[Response.Value].Commands);

            if (CurrentCommands is null || CurrentCommands.Count == 0)
                FinalizeCommand();
            else
            {
                // PriorCommand is assigned after CurrentCommand so that it ends up as this command
                // rather than whatever the setter recorded.
                CurrentCommand = CurrentCommands.OptimizedFirstOrDefault();
                PriorCommand = this;
                NextCommand = CurrentCommands.Count > 1 ? CurrentCommands[1] : null;

                // A break command as the first entry ends the dialogue without executing anything.
                if (CurrentCommand?.IsBreakCommand ?? false)
                {
                    FinalizeCommand();

                    return;
                }

                CurrentCommand?.Execute(Parameter);
                ExecuteCommands();
            }
        }
    }

    private void ExecuteCommands()
    {
        var start = DateTime.Now;

        // Non-blocking commands run back to back within one call. A blocking one is updated and
        // the loop returns, so control stays on it across later Update calls.
        while (CurrentCommand is not null)
        {
            if (CurrentCommand.Blocking)
            {
                CurrentCommand.Update(Interval, Total);

                return;
            }

            // Checked after the blocking test. When the budget runs out the loop returns, and the
            // next Update resumes from the same current command.
            if (DateTime.Now - start >= GameAgent.MaximumScriptHandlerTime)
                return;

            // The position is found by searching the list for the current command.
            var nextIndex = CurrentCommands.IndexOf(CurrentCommand) + 1;

            if (nextIndex < CurrentCommands.Count)
            {
                CurrentCommand = CurrentCommands[nextIndex];
                NextCommand = nextIndex + 1 < CurrentCommands.Count ? CurrentCommands[nextIndex + 1] : null;

                if (CurrentCommand.IsBreakCommand)
                {
                    FinalizeCommand();

                    return;
                }

                CurrentCommand?.Execute(Parameter);
            }
            else
            {
                // Running past the last command clears the list and finalizes.
                CurrentCommand = default;
                NextCommand = default;
                PriorCommand = default;
                CurrentCommands = default;

                FinalizeCommand();
            }
        }
    }

    /// <summary>
    /// Shared exit for the break, empty-list and end-of-list cases. It unblocks input if it was
    /// blocked and turns Blocking off.
    /// </summary>
    private void FinalizeCommand()
    {
        if (IsBlockingInput)
            UnblockInput();

        isBlocking = false;
        CurrentCommand = default;
        NextCommand = default;
        PriorCommand = default;
        CurrentCommands = default;
    }

    private void UpdateTimeVariables()
    {
        // The first call only records the timestamp, so Interval stays zero. Calls at 0 ms and 16
        // ms then give an Interval of 16 ms and a Total of 16 ms.
        if (LastUpdated != DateTime.MinValue)
        {
            Interval = DateTime.Now - LastUpdated;
            Total += Interval;
        }

        LastUpdated = DateTime.Now;
    }
}

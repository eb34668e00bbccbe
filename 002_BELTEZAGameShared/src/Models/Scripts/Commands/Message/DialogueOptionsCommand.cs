/*
 * Script command that shows a dialogue of options, waits for a response, then runs the chosen
 * option's command list, or CanceledCommands when the response is null. Execute resets all run
 * state and registers a dialogue instance with the current scene's UI controller. Update does
 * nothing until IsResponseRegistered is set, then steps through the chosen commands, yielding when
 * a command blocks or the script time budget runs out. FinalizeCommand unblocks input and makes
 * Blocking report false.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Message
{
    public class DialogueOptionsCommand : MessageCommand, IContainerCommand, ISystemCommand
    {
        /// <summary>
        /// MinValue marks "not yet timed" for UpdateTimeVariables.
        /// </summary>
        private DateTime LastUpdated { get; set; } = DateTime.MinValue;

        #region Fields

        private BulkObservableCollection<Command> canceledCommands = new BulkObservableCollection<Command>();
        private bool isCancelable;
        /// <summary>
        /// Interval and Total are measured here from wall-clock time and handed to blocking child
        /// commands.
        /// </summary>
        private TimeSpan Interval = TimeSpan.Zero;
        private bool isBlocking = true;
        private BulkObservableCollection<OptionCommandSet> options = new BulkObservableCollection<OptionCommandSet>();
        private TimeSpan Total = TimeSpan.Zero;
        private object Parameter;

        #endregion Fields

        #region Properties

        public BulkObservableCollection<Command> CanceledCommands { get => canceledCommands; set => UpdateProperty(ref canceledCommands, value); }
        [JsonIgnore] public Command CurrentCommand { get; set; }
        public bool IsCancelable { get => isCancelable; set => UpdateProperty(ref isCancelable, value); }
        public BulkObservableCollection<OptionCommandSet> Options { get => options; set => UpdateProperty(ref options, value); }
        [JsonIgnore] public bool IsResponseRegistered { get; set; } = false;
        [JsonIgnore] public int? Response { get; set; }
        #endregion Properties

        public override bool Blocking => isBlocking;
        public override string HelpTopic => "Commands/Display Dialogue Options";
        public override string Name => "Display Dialogue Options";
        public override int SortOrder => DialogueOptionsCommandOrder;
        /// <summary>
        /// The direct commands of every option, followed by the Children of those that are
        /// themselves containers; CanceledCommands are not included.
        /// </summary>
        public IEnumerable<Command> Children => Options.SelectMany(i => i.Commands).Concat(Options.SelectMany(i => i.Commands).OfType<IContainerCommand>().SelectMany(i => i.Children));
        [JsonIgnore] public List<Command> CurrentCommands { get; private set; }

        private Command nextCommand;
        private Command priorCommand;

        [JsonIgnore]
        public Command NextCommand
        {
            // While the running child is a container with its own next command, that command is
            // reported instead of the stored one; PriorCommand works the same way.
            get => CurrentCommand is IContainerCommand nestedContainer && nestedContainer.NextCommand != null ? nestedContainer.NextCommand : nextCommand;
            set => nextCommand = value;
        }

        [JsonIgnore]
        public Command PriorCommand
        {
            get => CurrentCommand is IContainerCommand nestedContainer && nestedContainer.PriorCommand != null ? nestedContainer.PriorCommand : priorCommand;
            set => priorCommand = value;
        }

        /// <summary>
        /// Resets a nested container first, then clears the pointers; CurrentCommands and the
        /// response are left as they are.
        /// </summary>
        public void Reset()
        {
            (CurrentCommand as IContainerCommand)?.Reset();
            CurrentCommand = null;
            NextCommand = null;
            PriorCommand = null;
        }

        /// <summary>
        /// All run state is cleared before the dialogue is created, so a repeated run starts
        /// without the previous response or commands.
        /// </summary>
        public override void Execute(object parameter)
        {
            CurrentCommand = null;
            CurrentCommands = null;
            LastUpdated = DateTime.MinValue;
            Interval = Total = TimeSpan.Zero;
            Parameter = parameter;
            isBlocking = true;
            IsResponseRegistered = false;
            Response = null;
            if (IsBlockingInput)
            {
                BlockInput();
            }
            DialogueInstance = GameAgent.Composer.CreateNew<IDialogueInstance>();
            DialogueInstance.Load(this);
            GameAgent.SceneEngine.Current.UserInterfaceController.Register(DialogueInstance);
        }

        /// <summary>
        /// The interval and total passed in are not used; child commands receive the times measured
        /// by UpdateTimeVariables.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (CurrentCommands != null)
            {
                UpdateTimeVariables();

                ExecuteCommands();
                return;
            }
            if (IsResponseRegistered)
            {
                // A null response selects CanceledCommands. An index outside Options leaves
                // CurrentCommands null, which ends the command below; for example, with 3 options
                // a response of 3 finishes without running anything.
                if (Response == null)
                {
                    CurrentCommands = CanceledCommands.ToList();
                }
                else if (Response >= 0 && Response < Options.Count)
                {
                    BulkObservableCollection<Command> set = Options[Response.Value].Commands;
                    CurrentCommands = set?.ToList();
                }
                // An option with a null or empty command list also finishes at once.
                if (CurrentCommands == null || !CurrentCommands.Any())
                {
                    FinalizeCommand();
                }
                else
                {
                    CurrentCommand = CurrentCommands.FirstOrDefault();

                    // A break command as the first entry ends the command without running it.
                    if (CurrentCommand?.IsBreakCommand == true)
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
            DateTime start = DateTime.Now;
            // Runs non-blocking commands back to back in one call. A blocking command is updated
            // once per call, and the loop moves past it only on a later call once it no longer
            // reports Blocking.
            while (CurrentCommand != null)
            {
                if (CurrentCommand.Blocking)
                {
                    CurrentCommand.Update(Interval, Total);
                    //Yield execution to Update message until command is done
                    return;
                }

                DateTime current = DateTime.Now;
                if (current - start >= GameAgent.MaximumScriptHandlerTime)
                {
                    //Yield execution to keep game responsive
                    return;
                }

                //Run next command
                int commandIndex = CurrentCommands.IndexOf(CurrentCommand) + 1;
                // Past the last command, the list is cleared and FinalizeCommand runs; the loop
                // then exits because CurrentCommand is null.
                if (commandIndex < CurrentCommands.Count)
                {
                    CurrentCommand = CurrentCommands[commandIndex];

                    if (CurrentCommand.IsBreakCommand)
                    {
                        FinalizeCommand();
                        return;
                    }

                    CurrentCommand?.Execute(Parameter);

                    continue;
                }
                else
                {
                    CurrentCommand = null;
                    CurrentCommands = null;
                    FinalizeCommand();
                }
            }
        }

        /// <summary>
        /// Setting isBlocking to false makes the Blocking override report false, which is how this
        /// command signals that it has ended.
        /// </summary>
        private void FinalizeCommand()
        {
            if (IsBlockingInput)
            {
                UnblockInput();
            }
            isBlocking = false;
            CurrentCommand = null;
            CurrentCommands = null;
        }

        private void UpdateTimeVariables()
        {
            // The first call after Execute only records the time, so Interval and Total stay zero.
            // Calls at t and t + 16 ms then give Interval 16 ms and Total 16 ms.
            if (LastUpdated != DateTime.MinValue)
            {
                Interval = DateTime.Now - LastUpdated;
                Total += Interval;
            }
            LastUpdated = DateTime.Now;
        }
    }
}

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// Runs a script's commands one by one across frames, the way a code block runs its children:
    /// non-blocking commands run back to back, a blocking command is updated every frame until it
    /// finishes, a break ends the script and an exit script command (also inside a container)
    /// ends it too. Every command is executed with the handler's instance as its parameter.
    /// </summary>
    public abstract class ScriptHandler
    {
        #region Fields

        private Command currentCommand;

        /// <summary>
        /// True while the current command has been loaded but not executed yet; the next Update
        /// executes it first.
        /// </summary>
        private bool isCurrentCommandPending;

        private Command nextCommand;

        /// <summary>
        /// The object every command is executed with.
        /// </summary>
        private readonly object parameter;

        private Command priorCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the command that is running, or null when no script is running.
        /// </summary>
        public Command CurrentCommand
        {
            get => currentCommand;
            // The old current command becomes the prior one only when the value actually changes.
            protected set
            {
                if (currentCommand != value)
                {
                    priorCommand = currentCommand;
                    currentCommand = value;
                    isCurrentCommandPending = false;
                }
            }
        }

        /// <summary>
        /// Gets the script being run, or the last one run.
        /// </summary>
        public Script CurrentScript { get; protected set; }

        /// <summary>
        /// Gets whether a script is running.
        /// </summary>
        public bool IsRunning => CurrentCommand != null;

        /// <summary>
        /// Gets the command that runs after the current one. When the current command is a
        /// container with a next command, that inner command is returned.
        /// </summary>
        public Command NextCommand
        {
            get => CurrentCommand is IContainerCommand container && container.NextCommand != null ? container.NextCommand : nextCommand;
            protected set => nextCommand = value;
        }

        /// <summary>
        /// Gets the command that ran before the current one. When the current command is a
        /// container with a prior command, that inner command is returned.
        /// </summary>
        public Command PriorCommand
        {
            get => CurrentCommand is IContainerCommand container && container.PriorCommand != null ? container.PriorCommand : priorCommand;
            protected set => priorCommand = value;
        }

        /// <summary>
        /// Gets the object the scripts come from.
        /// </summary>
        public object Source { get; }

        /// <summary>
        /// Gets whether a run stops once <see cref="GameAgent.MaximumScriptHandlerTime"/> is used
        /// up, to continue on the next Update.
        /// </summary>
        protected virtual bool IsTimeConstrained => true;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a handler that runs scripts from the source for the instance.
        /// </summary>
        /// <param name="instance">The object every command is executed with.</param>
        /// <param name="source">The object the scripts come from.</param>
        protected ScriptHandler(object instance, object source)
        {
            this.parameter = instance;
            this.Source = source;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the script's commands after those of the running script. When no script is
        /// running, the script is executed instead. The scripts themselves are never changed.
        /// </summary>
        public virtual void Append(Script script)
        {
            if (!IsRunning || CurrentScript == null)
            {
                Execute(script);
                return;
            }

            var commands = new BulkObservableCollection<Command>(CurrentScript.Commands);

            foreach (var command in script.Commands)
            {
                commands.Add(command);
            }

            CurrentScript = new Script { Commands = commands };

            // The command after the current one may now be the first appended one.
            var index = commands.IndexOf(CurrentCommand) + 1;
            NextCommand = index < commands.Count ? commands[index] : null;
        }

        /// <summary>
        /// Loads the script so that <see cref="IsRunning"/> is true at once; its first command runs
        /// on the next <see cref="Update"/>. A script without commands leaves the handler idle.
        /// </summary>
        public void DeferExecute(Script script)
        {
            Load(script);

            isCurrentCommandPending = CurrentCommand != null;
        }

        /// <summary>
        /// Starts the script now, replacing any running one, and runs it until a command blocks,
        /// the time budget is used up or the script ends. <see cref="Update"/> continues it.
        /// </summary>
        public void Execute(Script script)
        {
            Load(script);

            if (CurrentCommand != null)
            {
                StartCurrentCommand();
            }

            ExecuteCommands(TimeSpan.Zero, TimeSpan.Zero);
        }

        /// <summary>
        /// Continues the running script.
        /// </summary>
        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
            if (isCurrentCommandPending)
            {
                isCurrentCommandPending = false;
                StartCurrentCommand();
            }

            ExecuteCommands(interval, total);
        }

        /// <summary>
        /// Gets whether the command is executed when the script reaches it. A command that is not
        /// executed still becomes the current command.
        /// </summary>
        protected virtual bool CanExecute(Command command) => true;

        /// <summary>
        /// Called when the running script has ended. Setting <see cref="CurrentCommand"/> here
        /// starts that command on the next <see cref="Update"/>.
        /// </summary>
        protected virtual void OnScriptCompleted()
        {
        }

        /// <summary>
        /// Gets whether the command, or the command running inside it, is an exit script command.
        /// </summary>
        private static bool IsExitingScript(Command command)
        {
            while (command != null)
            {
                if (command.IsExitScriptCommand)
                {
                    return true;
                }

                command = (command as IContainerCommand)?.CurrentCommand;
            }

            return false;
        }

        /// <summary>
        /// Ends the running script and lets <see cref="OnScriptCompleted"/> react. A command it sets
        /// is left pending for the next Update.
        /// </summary>
        private void CompleteScript()
        {
            (CurrentCommand as IContainerCommand)?.Reset();

            CurrentCommand = null;
            NextCommand = null;
            PriorCommand = null;

            OnScriptCompleted();

            isCurrentCommandPending = CurrentCommand != null;
        }

        /// <summary>
        /// Executes the command, handing it to the current scene when it is asynchronous and still
        /// blocking, so the script does not wait for it.
        /// </summary>
        private void ExecuteCommand(Command command)
        {
            if (CanExecute(command))
            {
                command.Execute(parameter);

                if (command.IsAsynchronous && command.Blocking)
                {
                    GameAgent.SceneEngine?.Current?.AddAsynchronousCommand(command);
                }
            }
        }

        /// <summary>
        /// Runs commands back to back until one blocks, the time budget is used up or the script
        /// ends. Each step moves on by the index of the current command in the script, so the same
        /// command instance listed twice resumes after its first occurrence.
        /// </summary>
        private void ExecuteCommands(TimeSpan interval, TimeSpan total)
        {
            var started = DateTime.Now;

            while (CurrentCommand != null && !isCurrentCommandPending)
            {
                if (IsExitingScript(CurrentCommand))
                {
                    CompleteScript();
                    return;
                }

                // A blocking command gets this frame's time, and the script waits for it until the
                // next Update.
                if (CurrentCommand.Blocking && !CurrentCommand.IsAsynchronous)
                {
                    CurrentCommand.Update(interval, total);
                    return;
                }

                if (IsTimeConstrained && DateTime.Now - started >= GameAgent.MaximumScriptHandlerTime)
                {
                    return;
                }

                var commands = CurrentScript.Commands;
                var index = commands.IndexOf(CurrentCommand) + 1;

                if (index < commands.Count)
                {
                    CurrentCommand = commands[index];
                    NextCommand = index + 1 < commands.Count ? commands[index + 1] : null;

                    StartCurrentCommand();
                }
                else
                {
                    CompleteScript();
                    return;
                }
            }
        }

        /// <summary>
        /// Makes the script current and its first command the current one, without executing it.
        /// </summary>
        private void Load(Script script)
        {
            CurrentScript = script;

            var commands = script.Commands;

            CurrentCommand = commands.Count > 0 ? commands[0] : null;
            NextCommand = commands.Count > 1 ? commands[1] : null;
            PriorCommand = null;
        }

        /// <summary>
        /// Executes the current command, or ends the script when it is a break or an exit.
        /// </summary>
        private void StartCurrentCommand()
        {
            if (CurrentCommand.IsBreakCommand || CurrentCommand.IsExitScriptCommand)
            {
                CompleteScript();
            }
            else
            {
                ExecuteCommand(CurrentCommand);
            }
        }

        #endregion
    }

    /// <summary>
    /// A script handler whose commands are executed with an instance of a known type.
    /// </summary>
    /// <typeparam name="T">The type of the instance.</typeparam>
    public class ScriptHandler<T> : ScriptHandler
    {
        #region Properties

        /// <summary>
        /// Gets the object every command is executed with.
        /// </summary>
        public T Instance { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a handler that runs scripts from the source for the instance.
        /// </summary>
        /// <param name="instance">The object every command is executed with.</param>
        /// <param name="source">The object the scripts come from.</param>
        public ScriptHandler(T instance, object source) : base(instance, source)
        {
            this.Instance = instance;
        }

        #endregion
    }
}

using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// Runs a user interface's scripts with the user interface as the parameter of every command.
    /// </summary>
    public class UserInterfaceScriptHandler : ScriptHandler<IUserInterface>
    {
        #region Fields

        private readonly List<UserInterfaceScriptHandler> besideHandlers = [];

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a handler that runs scripts from the source for the user interface.
        /// </summary>
        public UserInterfaceScriptHandler(IUserInterface instance, object source) : base(instance, source)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the script now, as <see cref="ScriptHandler.Execute(Script)"/> does, after
        /// giving the context (for example the selected list item's) to every contextual command
        /// in it, including those inside containers. While another script runs (an item's script
        /// when the focus changes), it runs beside that one rather than replacing it; the same
        /// script again restarts.
        /// </summary>
        public void Execute(Script script, object context = null)
        {
            foreach (var command in script.Commands)
            {
                SetContext(command, context);

                if (command is IContainerCommand container)
                {
                    foreach (var child in container.Children)
                    {
                        SetContext(child, context);
                    }
                }
            }

            if (IsRunning && script != CurrentScript)
            {
                var handler = new UserInterfaceScriptHandler(Instance, Source);
                handler.Execute(script, context);
                besideHandlers.Add(handler);
                return;
            }

            base.Execute(script);
        }

        /// <summary>
        /// Continues the running script and those running beside it.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);
            besideHandlers.RemoveAll(handler => !handler.IsRunning);

            foreach (var handler in besideHandlers.ToArray())
            {
                handler.Update(interval, total);
            }
        }

        private static void SetContext(Command command, object context)
        {
            if (command is IContextualCommand contextualCommand)
            {
                contextualCommand.Context = context;
            }
        }

        #endregion
    }
}

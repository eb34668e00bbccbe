using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// Base of every script command. Subclasses are registered for JSON with
    /// <c>[JsonTypeRegistry(typeof(X), typeof(Command))]</c>, so a command list keeps each
    /// command's concrete type through the "$" type name.
    /// </summary>
    public abstract class Command : Observable
    {
        #region Properties

        /// <summary>
        /// Gets whether the command is still running. A script handler or container command calls
        /// <see cref="Update"/> every frame while this is true and does not move on.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual bool Blocking => false;

        /// <summary>
        /// Gets the editor group the command is listed in.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual string Category => null;

        /// <summary>
        /// Gets the colour the editor shows the command in.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual Color EditorColor => Color.White;

        /// <summary>
        /// Gets the position of the command's group among the other groups.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual int GroupOrder => 0;

        /// <summary>
        /// Gets the topic to display when looking up help; by default "Commands/" and the name.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual string HelpTopic => $"Commands/{Name}";

        /// <summary>
        /// Gets whether the command, once started and still blocking, is handed to the current
        /// scene to finish on its own while the script moves on.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual bool IsAsynchronous => false;

        /// <summary>
        /// Gets whether the command is a break, which ends the loop or block that reaches it.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public bool IsBreakCommand => this is Commands.Flow.BreakCommand;

        /// <summary>
        /// Gets whether the editor shows the command on its own rather than inside a group.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual bool IsEditorStandalone => false;

        /// <summary>
        /// Gets whether the command is an exit script command, which ends the whole script that
        /// reaches it.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public bool IsExitScriptCommand => this is Commands.Flow.ExitScriptCommand;

        /// <summary>
        /// Gets the name of the command to display in the list of available commands.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual string Name => GetType().Name;

        /// <summary>
        /// Gets the command's sort position within its group; lower comes first.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual int SortOrder => 0;

        /// <summary>
        /// Gets the sub-group the command is listed under inside its group.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public virtual string SubCategory => null;

        #endregion

        #region Methods

        /// <summary>
        /// Loads whatever the command needs ahead of its execution.
        /// </summary>
        public virtual void CacheResources()
        {
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The object the script runs for, such as an
        /// <see cref="ILocalDataSource"/>.</param>
        public virtual void Execute(object parameter)
        {
        }

        /// <summary>
        /// Advances a command that is still <see cref="Blocking"/>.
        /// </summary>
        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
        }

        /// <summary>
        /// Blocks game input on behalf of this command.
        /// </summary>
        protected void BlockInput()
        {
            GameAgent.Input.RegisterInputBlock(this);
        }

        /// <summary>
        /// Returns the variable at the index, or null when the array is null or the index is out of
        /// range.
        /// </summary>
        protected Variable GetVariable(Variable[] variables, int index)
        {
            return variables is null || index < 0 || index >= variables.Length ? null : variables[index];
        }

        /// <summary>
        /// Sets the switch at the index; nothing happens when the array is null or the index is out
        /// of range.
        /// </summary>
        protected void SetSwitch(bool[] switches, int index, bool value)
        {
            if (switches != null && index >= 0 && index < switches.Length)
            {
                switches[index] = value;
            }
        }

        /// <summary>
        /// Releases the input block this command registered.
        /// </summary>
        protected void UnblockInput()
        {
            GameAgent.Input.UnregisterInputBlock(this);
        }

        #endregion
    }
}

/*
 * Runs a command written as JSON text. Execute evaluates JsonCommand to a string and deserializes
 * it as a Command. It runs that command only if it is a system command and not another
 * RunJsonCommand. The accepted command is kept, so Blocking, IsAsynchronous and Update forward to
 * it after Execute; before that, they report false or do nothing.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.System
{
    [JsonTypeRegistry(typeof(RunJsonCommand), typeof(Command))]
    public class RunJsonCommand : SystemCommand, ISystemCommand
    {
        private VariableOrValue jsonCommand = (VariableOrValue)string.Empty;

        public VariableOrValue JsonCommand { get => jsonCommand; set => this.UpdateProperty(ref jsonCommand, value, nameof(JsonCommand)); }

        /// <summary>
        /// This answer depends on the last Execute call; it is false when nothing was accepted.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking => DeserializedCommand?.Blocking ?? false;
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Run JSON Command";
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override bool IsAsynchronous => DeserializedCommand?.IsAsynchronous ?? false;
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Run JSON Command";
        [Newtonsoft.Json.JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => 200;

        /// <summary>
        /// Holds the command from the most recent Execute call, or null. It is not serialized.
        /// </summary>
        private Command DeserializedCommand { get; set; }

        public override void Execute(object parameter)
        {
            // Exceptions from evaluation, deserialization or the inner Execute are caught and
            // discarded. If the inner Execute throws, the command stays stored, because it was
            // assigned before running.
            try
            {
                // Cleared first, so an empty, rejected or failed run leaves no earlier command to
                // forward to.
                DeserializedCommand = null;

                // Trimming makes a whitespace-only string count as empty, so nothing is
                // deserialized or run.
                var json = JsonCommand.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables).Trim();
                if (!string.IsNullOrEmpty(json))
                {
                    DeserializedCommand = json.Deserialize<Command>();
                    // A null deserialization result also fails the ISystemCommand test and is
                    // dropped. Rejecting RunJsonCommand stops one of these commands from nesting
                    // another.
                    if (DeserializedCommand is not ISystemCommand || DeserializedCommand is RunJsonCommand)
                    {
                        DeserializedCommand = null;
                    }
                    else
                    {
                        DeserializedCommand?.Execute(parameter);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forwards per-frame updates only while a command from Execute is stored.
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            DeserializedCommand?.Update(interval, total);
        }
    }
}

/*
 * Marks the point where a script stops: it always reports Blocking and its Execute does nothing. A
 * container in this group that reaches it therefore only forwards Update to it and never moves
 * past it.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Flow
{
    [JsonTypeRegistry(typeof(ExitScriptCommand), new Type[] { typeof(Command) })]
    public class ExitScriptCommand : FlowCommand, ISystemCommand
    {
        #region Properties

        // Fixed at true rather than derived from state, so the command never finishes on its own.
        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override bool Blocking => true;

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Exit Script";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Exit Script";

        [JsonIgnore, global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ExitScriptCommandOrder;

        #endregion Properties

        public override void Execute(object parameter)
        {
        }
    }
}

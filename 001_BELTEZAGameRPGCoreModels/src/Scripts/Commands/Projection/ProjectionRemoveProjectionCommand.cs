/*
 * Removes one projection from the current scene when a script runs this command. The Target value
 * is evaluated as a string against the running script's local variables (if the parameter supplies
 * them) and the global variables, parsed as a Guid, and compared with each projection's UniqueID.
 * Only the first match is removed; an unparseable string or no match leaves the scene unchanged.
 */
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Projection
{
    [JsonTypeRegistry(typeof(ProjectionRemoveProjectionCommand), typeof(Command))]
    public class ProjectionRemoveProjectionCommand : ProjectionCommand, ISystemCommand
    {
        private VariableOrValue target = new VariableOrValue();
        /// <summary>
        /// The target projection
        /// </summary>
        public VariableOrValue Target
        {
            get { return target; }
            set { UpdateProperty(ref target, value, "Target"); }
        }

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Remove Projection";

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Remove Projection";

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ProjectionRemoveProjectionCommandOrder;

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            // If the parameter is not an ILocalDataSource, null is passed as the local variable
            // set.
            if (Guid.TryParse(Target.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), out Guid projectionID))
            {
                for (int i = 0, c = GameAgent.SceneEngine.Current.Projections.Count; i < c; i++)
                {
                    if (GameAgent.SceneEngine.Current.Projections[i].UniqueID == projectionID)
                    {
                        GameAgent.SceneEngine.Current.Projections.RemoveAt(i);
                        // Stopping here matters because RemoveAt shifts later items down while the
                        // loop bound c was cached, so continuing could skip an item or index past
                        // the end.
                        break;
                    }
                }
            }
        }
    }
}

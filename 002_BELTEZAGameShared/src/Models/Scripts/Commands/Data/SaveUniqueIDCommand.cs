/*
 * Stores the unique ID of the parameter object, as text, into the variable picked by Index and
 * IsLocal; nothing is written when the parameter carries no unique ID or the index misses.
 */
#nullable enable

using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Data
{
    [JsonTypeRegistry(typeof(SaveUniqueIDCommand), typeof(Command))]
    public class SaveUniqueIDCommand : DataCommand, ISystemCommand
    {
        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Save Unique ID";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Save Unique ID";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SaveUniqueIDOrder;

        #endregion

        #region Overriden methods

        public override void Execute(object? parameter)
        {
            if (parameter is IUniqueID uniqueID)
            {
                // A local target needs the same parameter to also be a local data source;
                // otherwise the lookup yields null and nothing is written.
                Variable? variable = IsLocal ? GetLocalVariable(parameter as ILocalDataSource, Index) : GetGlobalVariable(Index);

                if (variable != null)
                {
                    variable.Set(uniqueID.UniqueID.ToString());
                }
            }
        }
        #endregion
    }
}

/*
 * Copies a value produced by a DataSource into one variable or one switch, local or global,
 * selected by Index. IsSwitch chooses the kind of target, and IsVariable is its non-serialized
 * inverse. When the parameter is a local data source, it both supplies local storage and is handed
 * to the source. An out-of-range index, a local target without a source, or no Source leaves
 * everything unchanged.
 */
#nullable enable

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.DataSources;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Data
{
    [JsonTypeRegistry(typeof(SaveValueCommand), typeof(Command))]
    public class SaveValueCommand : DataCommand, ISystemCommand
    {
        #region Fields

        bool isSwitch;

        DataSource? source;

        #endregion

        #region Properties

        public bool IsSwitch { get => isSwitch; set => UpdateProperty(ref isSwitch, value, nameof(IsSwitch), nameof(IsVariable)); }

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public bool IsVariable
        {
            get => !IsSwitch;
            set => IsSwitch = !value;
        }

        public DataSource? Source { get => source; set => UpdateProperty(ref source, value); }

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Save Value";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Save Value";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => SaveValueOrder;

        #endregion

        #region Overriden methods

        public override void Execute(object? parameter)
        {
            var localDataSource = parameter as ILocalDataSource;

            if (IsVariable)
            {
                Variable? variable = null;

                // A local target with no local source leaves variable null, so nothing is written.
                if (IsLocal && localDataSource != null)
                {
                    variable = GetLocalVariable(localDataSource, Index);
                }
                else if (!IsLocal)
                {
                    variable = GetGlobalVariable(Index);
                }

                if (variable != null)
                {
                    Source?.SetVariable(variable, localDataSource!);
                }
            }
            else
            {
                if (IsLocal && localDataSource != null && Index >= 0 && Index < localDataSource.Switches.Length)
                {
                    // The switch is passed by reference so the source writes directly into the
                    // array element.
                    Source?.SetSwitch(ref localDataSource.Switches[Index], localDataSource!);
                }
                else if (!IsLocal && Index >= 0 && Index < GameAgent.GlobalData.Switches.Length)
                {
                    // For a global switch the local source may be null; it is still passed through
                    // to the data source.
                    Source?.SetSwitch(ref GameAgent.GlobalData.Switches[Index], localDataSource!);
                }
            }
        }
        #endregion
    }
}

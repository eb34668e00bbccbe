/*
 * Deletes a saved state chosen by index. Execute resolves StateIndex to a string from local and
 * global variables and parses it as an integer. It then asks GameAgent.DataManagement to delete
 * that state. When StoreResults is set, the returned flag is written to a switch in either the
 * local or the global switches. An empty or unparsable index deletes nothing and writes no switch.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;

using BELTEZA.Game.Shared.Attributes;
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.StateData;

[JsonTypeRegistry(typeof(DeleteStateCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class DeleteStateCommand : RPGStateDataCommand
{
    private int resultIndex;
    private bool resultIsLocal;
    private bool storeResults;
    // StateIndex starts as a new value rather than null, and Execute still guards it with ?. in
    // case it is later set to null.
    private VariableOrValue stateIndex = new();

    public int ResultIndex
    {
        get => resultIndex;
        set => UpdateProperty(ref resultIndex, value);
    }

    // This is the JSON-ignored inverse of ResultIsLocal, so only ResultIsLocal is serialized.
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool ResultIsGlobal
    {
        get => !ResultIsLocal;
        set => ResultIsLocal = !value;
    }

    public bool ResultIsLocal
    {
        get => resultIsLocal;
        // ResultIsGlobal has no field of its own and mirrors this one, which is why its name is
        // passed along here.
        set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsGlobal));
    }

    public VariableOrValue StateIndex
    {
        get => stateIndex;
        set => UpdateProperty(ref stateIndex, value);
    }

    public bool StoreResults
    {
        get => storeResults;
        set => UpdateProperty(ref storeResults, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Delete State";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Delete State";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => DeleteStateOrder;

    public override void Execute(object parameter)
    {
        var stateIndex = StateIndex?.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

        // For example, "3" deletes state 3, while "" or "abc" skips both the delete and the
        // switch.
        if (!string.IsNullOrEmpty(stateIndex) && int.TryParse(stateIndex, out var stateIndexValue))
        {
            var isDeleted = GameAgent.DataManagement.Delete(stateIndexValue);

            if (StoreResults)
            {
                // When ResultIsLocal is true but the parameter is not an ILocalDataSource, a null
                // switch collection is passed to SetSwitch.
                SetSwitch(ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GameAgent.GlobalData.Switches, ResultIndex, isDeleted);
            }
        }
    }
}

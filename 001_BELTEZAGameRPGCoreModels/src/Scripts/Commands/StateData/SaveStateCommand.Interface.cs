/*
 * A script command that writes the current game to a numbered save slot and can report the outcome
 * in a switch. Execute evaluates StateIndex using the caller's local variables, when the parameter
 * is an ILocalDataSource, together with the global variables. It then loads that slot or makes a
 * new RPGSaveState, fills it through SetData, and saves it. When StoreResults is set, the true or
 * false outcome goes to switch ResultIndex, either local or global.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Models.DataManagement;
using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.StateData;

/// <summary>
/// Registers this type under Command, so JSON holding a list of commands can produce a
/// SaveStateCommand.
/// </summary>
[JsonTypeRegistry(typeof(SaveStateCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class SaveStateCommand : RPGStateDataCommand
{
    private bool includeSystemSettings;
    private int resultIndex;
    private bool resultIsLocal;
    private bool storeResults;
    private VariableOrValue stateIndex = new();

    /// <summary>
    /// Gets or sets whether the display, audio and game speed settings go into the save.
    /// </summary>
    public bool IncludeSystemSettings
    {
        get => includeSystemSettings;
        set => UpdateProperty(ref includeSystemSettings, value);
    }

    public int ResultIndex
    {
        get => resultIndex;
        set => UpdateProperty(ref resultIndex, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool ResultIsGlobal
    {
        // Just the inverse of ResultIsLocal and left out of both JSON formats, so only
        // ResultIsLocal is saved.
        get => !ResultIsLocal;
        set => ResultIsLocal = !value;
    }

    public bool ResultIsLocal
    {
        get => resultIsLocal;
        // Passing nameof(ResultIsGlobal) also raises a change for the inverse property, which
        // keeps bindings to either one up to date.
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
    public override string HelpTopic => "Commands/Save State";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Save State";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => SaveStateOrder;

    public override void Execute(object parameter)
    {
        var isSaved = false;
        // If the parameter is not an ILocalDataSource, null is passed as the local variables and
        // only the globals can supply the index.
        var stateIndex = StateIndex?.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

        // Empty or non-integer text saves nothing and stores false. A saved slot keeps its identity
        // and creation date.
        if (!string.IsNullOrEmpty(stateIndex) && int.TryParse(stateIndex, out var stateIndexValue))
        {
            var state = GameAgent.DataManagement.Load<RPGSaveState>(stateIndexValue) ?? new RPGSaveState { Index = stateIndexValue };
            state.SetData(IncludeSystemSettings);
            // isSaved holds whatever Save returns. If the index text did not parse, isSaved stays
            // false.
            isSaved = GameAgent.DataManagement.Save(state);
        }

        if (StoreResults)
        {
            SetSwitch(ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GameAgent.GlobalData.Switches, ResultIndex, isSaved);
        }
    }
}

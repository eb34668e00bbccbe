/*
 * Moves the party to a map and position chosen by the script. The map ID and the X, Y and Z
 * coordinates are each VariableOrValue, so they can be constants or script variables. Execute
 * resolves them at run time and hands them to the transfer of the scene found as an ISceneMap.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapTeleportCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class MapTeleportCommand : MapCommand, Shared.Models.Scripts.Commands.ISystemCommand
{
    // Each value starts as a default-constructed VariableOrValue, not null.
    private VariableOrValue mapID = new();

    private VariableOrValue x = new();

    private VariableOrValue y = new();

    private VariableOrValue z = new();

    public VariableOrValue MapID
    {
        get => mapID;
        set => UpdateProperty(ref mapID, value);
    }

    public VariableOrValue X
    {
        get => x;
        set => UpdateProperty(ref x, value);
    }

    public VariableOrValue Y
    {
        get => y;
        set => UpdateProperty(ref y, value);
    }

    public VariableOrValue Z
    {
        get => z;
        set => UpdateProperty(ref z, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Teleport";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Teleport";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => TeleportCommandOrder;

    public override void Execute(object parameter)
    {
        // The local variables are null when the parameter is not an ILocalDataSource. Only the
        // global variables are then passed alongside it.
        var arguments = (parameter as ILocalDataSource)?.Variables;
        // The scene is located with Find<ISceneMap>() rather than taken from SceneEngine.Current.
        // If no such scene exists, the null-conditional skips the transfer entirely. The map ID is
        // evaluated as an integer and the coordinates as floating point.
        GameAgent.SceneEngine.Find<ISceneMap>()?.Transfer(MapID.EvaluateInteger(arguments, GameAgent.GlobalData.Variables), new(X.EvaluateFloatingPoint(arguments, GameAgent.GlobalData.Variables), Y.EvaluateFloatingPoint(arguments, GameAgent.GlobalData.Variables), Z.EvaluateFloatingPoint(arguments, GameAgent.GlobalData.Variables)), false);
    }
}

/*
 * Removes one weather effect from the current map scene, chosen by the Guid that Target evaluates
 * to. IsImmediate and SkipExitScript are passed through to the map's RemoveWeather.
 */
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapWeatherDeleteCommand), typeof(Command))]
public class MapWeatherDeleteCommand : MapCommand, ISystemCommand
{
    private bool isImmediate;
    private bool skipExitScript;
    /// <summary>
    /// Expected to evaluate to a weather UniqueID in Guid text form, as written by
    /// MapWeatherAddCommand when StoreID is set.
    /// </summary>
    private VariableOrValue target = new VariableOrValue();

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Delete Weather";

  public bool IsImmediate
    {
        get => isImmediate;
        set => UpdateProperty(ref isImmediate, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Delete Weather";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => WeatherDeleteCommandOrder;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string SubCategory => "Weather";

    public bool SkipExitScript
    {
        get => skipExitScript;
        set => UpdateProperty(ref skipExitScript, value);
    }

    public VariableOrValue Target
    {
        get => target;
        set => UpdateProperty(ref target, value);
    }

    public override void Execute(object parameter)
    {
        if (GameAgent.SceneEngine.Current is ISceneMapRendering map)
        {
            string name = Target.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

            // Empty text, text that does not parse as a Guid, or an ID that matches no effect
            // removes nothing.
            if (!string.IsNullOrEmpty(name) && Guid.TryParse(name, out var id))
            {
                foreach (var weather in map.WeatherEffects)
                {
                    if (weather.UniqueID == id)
                    {
                        // Breaking right after removal means the loop does not continue over a
                        // list that RemoveWeather may have changed. Only the first match is
                        // removed.
                        map.RemoveWeather(weather, IsImmediate, SkipExitScript);
                        break;
                    }
                }
            }
        }
    }
}

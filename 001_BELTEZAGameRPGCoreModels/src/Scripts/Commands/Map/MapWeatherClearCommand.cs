/*
 * Removes every weather effect from the current map scene, none of them immediately.
 * SkipExitScript decides whether their exit scripts are skipped.
 */
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapWeatherClearCommand), typeof(Command))]
public class MapWeatherClearCommand : MapCommand, ISystemCommand
{
  private bool skipExitScript;

  [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Clear Weather";

    [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name
    {
        get => "Clear Weather";
    }

    [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder
    {
        get => WeatherClearCommandOrder;
    }

    [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string SubCategory
    {
        get => "Weather";
    }

    public bool SkipExitScript
  {
    get => skipExitScript;
    set => UpdateProperty(ref skipExitScript, value);
  }

  public override void Execute(object parameter)
    {
        // A scene that does not render a map, or a null or empty weather list, makes this a no-op.
        if (GameAgent.SceneEngine.Current is ISceneMapRendering map && map.WeatherEffects?.Count > 0)
        {
            // Looping over a snapshot keeps the enumeration valid if RemoveWeather alters
            // map.WeatherEffects while the loop runs.
            List<Models.Maps.WeatherInstance> temp = new List<Models.Maps.WeatherInstance>(map.WeatherEffects);
            foreach (var weather in temp)
            {
                // isImmediate is fixed to false here, while MapWeatherDeleteCommand exposes it as
                // a setting.
                map.RemoveWeather(weather, isImmediate: false, skipExitScript: SkipExitScript);
            }
        }
    }
}

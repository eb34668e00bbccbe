/*
 * Updates the inputs of a weather effect that is already on the current map. Target is evaluated
 * to a string that must parse as a Guid. The first weather in the map's list whose UniqueID
 * matches gets the configured switches and variables copied into it, using the same positional
 * rules as when weather is added.
 */
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapWeatherChangeCommand), typeof(Command))]
public class MapWeatherChangeCommand : MapCommand, ISystemCommand
{
  /// <summary>
  /// Entry i feeds the instance's switch or variable i. Entries beyond the weather's declared
  /// counts are ignored.
  /// </summary>
  private ObservableCollection<SwitchOrValue> inputSwitches = [];
  private ObservableCollection<VariableOrValue> inputVariables = [];
  /// <summary>
  /// Expected to evaluate to a weather UniqueID in Guid text form, such as the string
  /// MapWeatherAddCommand writes when StoreID is set.
  /// </summary>
  private VariableOrValue target = new();

  [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string HelpTopic => "Commands/Change Weather";

  public ObservableCollection<SwitchOrValue> InputSwitches
    {
        get => inputSwitches;
        set => UpdateProperty(ref inputSwitches, value);
    }

    public ObservableCollection<VariableOrValue> InputVariables
    {
        get => inputVariables;
        set => UpdateProperty(ref inputVariables, value);
    }

    [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string Name
    {
        get => "Change Weather";
    }

    [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override int SortOrder
    {
        get => WeatherChangeCommandOrder;
    }

    [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public override string SubCategory
    {
        get => "Weather";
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

            // An empty result, or one that is not a Guid, leaves every weather unchanged without
            // raising an error.
            if (!string.IsNullOrEmpty(name) && Guid.TryParse(name, out var id))
            {
                // The search stops at the first match, so any other effects are left alone.
                foreach (var weather in map.WeatherEffects)
                {
                    if (weather.UniqueID == id)
                    {
                        SetInputParameters(weather, parameter as ILocalDataSource);
                        break;
                    }
                }
            }
        }
    }

    private void SetInputParameters(WeatherInstance weatherInstance, ILocalDataSource localDataSource)
    {
      // Switch inputs are bounded by the shorter of InputSwitches and InputSwitchCount. Literals
      // are copied and negative indices are skipped. A local or global reference is copied only
      // when its index is below that array's length. A null local source makes the lifted
      // comparison false, so local references then change nothing.
      for (int i = 0; i < InputSwitches.Count && i < weatherInstance.WeatherReference.InputSwitchCount; i++)
      {
        var switchOrValue = InputSwitches[i];
        if (switchOrValue.IsValue)
        {
          weatherInstance.Switches[i] = switchOrValue.Value;
        }
        else if (switchOrValue.SwitchIndex >= 0)
        {
          if (switchOrValue.IsLocalSwitch && switchOrValue.SwitchIndex < localDataSource?.Switches.Length)
          {
            weatherInstance.Switches[i] = localDataSource.Switches[switchOrValue.SwitchIndex];
          }
          else if (switchOrValue.IsGlobalSwitch && switchOrValue.SwitchIndex < GameAgent.GlobalData?.Switches.Length)
          {
            weatherInstance.Switches[i] = GameAgent.GlobalData.Switches[switchOrValue.SwitchIndex];
          }
        }
      }

      // Variable inputs go through the same checks, bounded by the shorter of InputVariables and
      // the weather's InputVariableCount.
      for (int i = 0; i < InputVariables.Count && i < weatherInstance.WeatherReference.InputVariableCount; i++)
      {
        var variableOrValue = InputVariables[i];
        if (variableOrValue.IsValue)
        {
          weatherInstance.Variables[i].Set(variableOrValue.Value);
        }
        else if (variableOrValue.VariableIndex >= 0)
        {
          if (variableOrValue.IsLocalVariable && variableOrValue.VariableIndex < localDataSource?.Variables.Length)
          {
            weatherInstance.Variables[i].Set(localDataSource.Variables[variableOrValue.VariableIndex]);
          }
          else if (variableOrValue.IsGlobalVariable && variableOrValue.VariableIndex < GameAgent.GlobalData?.Variables.Length)
          {
            weatherInstance.Variables[i].Set(GameAgent.GlobalData.Variables[variableOrValue.VariableIndex].Value);
          }
        }
      }
    }
}

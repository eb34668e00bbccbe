/*
 * Adds a weather effect from the weather database to the current map scene. Execute resolves
 * WeatherIndex to a database entry and wraps it in a new WeatherInstance. It then copies the
 * configured input switches and variables into that instance and hands it to the map. If StoreID
 * is set, it also writes the instance's unique ID into a variable, so the change and delete
 * commands can find that instance later.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map
{
    [JsonTypeRegistry(typeof(MapWeatherAddCommand), typeof(Command))]
    public class MapWeatherAddCommand : MapCommand, ISystemCommand
    {
        /// <summary>
        /// Positional inputs: entry i feeds the weather instance's switch or variable i. Entries
        /// beyond the weather's declared input counts are ignored.
        /// </summary>
        private ObservableCollection<SwitchOrValue> inputSwitches = new ObservableCollection<SwitchOrValue>();
        private ObservableCollection<VariableOrValue> inputVariables = new ObservableCollection<VariableOrValue>();
        private bool skipEnterScript;
        private bool storeID;
        private bool resultIsLocal;
        private int resultIndex;
        /// <summary>
        /// Starts at -1, which is below any database index.
        /// </summary>
        private VariableOrValue weatherIndex = -1;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Add Weather";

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
        public override string Name => "Add Weather";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => WeatherAddCommandOrder;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Weather";

        public int ResultIndex
        {
            get => resultIndex;
            set => UpdateProperty(ref resultIndex, value);
        }

        /// <summary>
        /// Inverse view of ResultIsLocal; only resultIsLocal is stored.
        /// </summary>
        public bool ResultIsGlobal
        {
            get => !ResultIsLocal;
            set => ResultIsLocal = !value;
        }

        public bool ResultIsLocal
        {
            get => resultIsLocal;
            set => UpdateProperty(ref resultIsLocal, value, [nameof(ResultIsGlobal)]);
        }

        public bool SkipEnterScript
        {
            get => skipEnterScript;
            set => UpdateProperty(ref skipEnterScript, value);
        }

        public bool StoreID
        {
            get => storeID;
            set => UpdateProperty(ref storeID, value);
        }

        public VariableOrValue WeatherIndex
        {
            get => weatherIndex;
            set => UpdateProperty(ref weatherIndex, value);
        }

        public override void Execute(object parameter)
        {
            // Weather is only added when the current scene renders a map; for any other scene the
            // command does nothing.
            if (GameAgent.SceneEngine.Current is ISceneMapRendering map)
            {
                var weather = new WeatherInstance()
                {
                    WeatherReference = RPGAgent.Database.Weather.GetValueAtIndexOrDefault(WeatherIndex.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables))
                };

                // An index that yields no weather entry stops here, before inputs are copied or
                // anything is added to the map.
                if (weather.WeatherReference != null)
                {
                    // Inputs are copied before AddWeather, so the instance already carries them
                    // when the map receives it.
                    SetInputParameters(weather, parameter as ILocalDataSource);

                    map.AddWeather(weather, SkipEnterScript);

                    if (StoreID)
                    {
                        // The ID is stored as a string in variable ResultIndex of the local or
                        // global set. If GetVariable returns null, for example with a local target
                        // and no ILocalDataSource parameter, the null-conditional skips the write.
                        GetVariable(ResultIsLocal ? (parameter as ILocalDataSource)?.Variables : GameAgent.GlobalData.Variables, ResultIndex)?.Set(weather.UniqueID.ToString());
                    }
                }
            }
        }

        private void SetInputParameters(WeatherInstance weatherInstance, ILocalDataSource localDataSource)
        {
            // The loop stops at the shorter of the configured list and the weather's
            // InputSwitchCount. A literal is copied directly and a negative index is skipped. A
            // local or global reference is copied only when its index is below that array's
            // length; an out-of-range reference, or a local one with no local source, leaves the
            // instance's switch unchanged.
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

            // Variables follow the same rules, copying the referenced variable's Value. Example:
            // InputVariables has 3 entries but InputVariableCount is 2, so only entries 0 and 1
            // are used.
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
                        weatherInstance.Variables[i].Set(localDataSource.Variables[variableOrValue.VariableIndex].Value);
                    }
                    else if (variableOrValue.IsGlobalVariable && variableOrValue.VariableIndex < GameAgent.GlobalData?.Variables.Length)
                    {
                        weatherInstance.Variables[i].Set(GameAgent.GlobalData.Variables[variableOrValue.VariableIndex].Value);
                    }
                }
            }
        }
    }
}

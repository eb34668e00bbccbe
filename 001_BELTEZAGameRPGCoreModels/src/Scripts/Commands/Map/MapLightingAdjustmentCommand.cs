/*
 * Changes the lighting on the map being rendered in the current scene, or restores the lighting
 * stored with the map. The ambient colour, directional colour, light direction and on/off state
 * each have their own enable flag, so one command can change any subset of them. The direction
 * components are VariableOrValue, so they can come from script variables. They are evaluated only
 * when the command executes. If the current scene does not render a map, nothing happens.
 */
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using GameAgent = BELTEZA.Game.Shared.Agents.GameAgent;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapLightingAdjustmentCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class MapLightingAdjustmentCommand : MapCommand, Shared.Models.Scripts.Commands.ISystemCommand
{
    private Color ambientLightColor = Color.White;

    private Color directionalLightColor = Color.White;

    private VariableOrValue directionalLightDirectionX = 0;

    // The default direction is (0, -1, 0), pointing straight down the Y axis.
    private VariableOrValue directionalLightDirectionY = -1;

    private VariableOrValue directionalLightDirectionZ = 0;

    private bool isAmbientLightColorEnabled = true;

    private bool isDirectionalLightColorEnabled = true;

    private bool isDirectionalLightDirectionEnabled = true;

    private bool isReset = false;

    // This is the on/off value to apply. It matters only when isToggleEnabled is set, which it is
    // not by default.
    private bool isToggle = true;

    // With this false by default, the command leaves the lighting's on/off state unchanged.
    private bool isToggleEnabled = false;

    public Color AmbientLightColor
    {
        get => ambientLightColor;
        set => UpdateProperty(ref ambientLightColor, value);
    }

    public Color DirectionalLightColor
    {
        get => directionalLightColor;
        set => UpdateProperty(ref directionalLightColor, value);
    }

    public VariableOrValue DirectionalLightDirectionX
    {
        get => directionalLightDirectionX;
        set => UpdateProperty(ref directionalLightDirectionX, value);
    }

    public VariableOrValue DirectionalLightDirectionY
    {
        get => directionalLightDirectionY;
        set => UpdateProperty(ref directionalLightDirectionY, value);
    }

    public VariableOrValue DirectionalLightDirectionZ
    {
        get => directionalLightDirectionZ;
        set => UpdateProperty(ref directionalLightDirectionZ, value);
    }

    public bool IsAmbientLightColorEnabled
    {
        get => isAmbientLightColorEnabled;
        set => UpdateProperty(ref isAmbientLightColorEnabled, value);
    }

    public bool IsDirectionalLightColorEnabled
    {
        get => isDirectionalLightColorEnabled;
        set => UpdateProperty(ref isDirectionalLightColorEnabled, value);
    }

    public bool IsDirectionalLightDirectionEnabled
    {
        get => isDirectionalLightDirectionEnabled;
        set => UpdateProperty(ref isDirectionalLightDirectionEnabled, value);
    }

    public bool IsToggle
    {
        get => isToggle;
        set => UpdateProperty(ref isToggle, value);
    }

    public bool IsToggleEnabled
    {
        get => isToggleEnabled;
        set => UpdateProperty(ref isToggleEnabled, value);
    }

    public bool IsReset
    {
        get => isReset;
        set => UpdateProperty(ref isReset, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Adjust Lighting";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Adjust Lighting";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => LightingAdjustmentCommandOrder;

    public override void Execute(object parameter)
    {
        var map = (GameAgent.SceneEngine.Current as ISceneMapRendering)?.MapRenderAgent;
        if (map is not null)
        {
            // A reset copies the four lighting values from the map's own Map object onto its
            // render agent. The colours, direction components and enable flags held by this
            // command are then ignored.
            if (IsReset)
            {
                map.AmbientLightColor = map.Map.AmbientLightColor;
                map.DirectionalLightColor = map.Map.DirectionalLightColor;
                map.DirectionalLightDirection = map.Map.DirectionalLightDirection;
                map.IsLightingEnabled = map.Map.IsLightingEnabled;
            }
            else
            {
                // Each setting below is applied independently. A cleared flag leaves the current
                // render value as it is.
                if (IsToggleEnabled)
                {
                    map.IsLightingEnabled = IsToggle;
                }
                if (IsAmbientLightColorEnabled)
                {
                    map.AmbientLightColor = AmbientLightColor;
                }
                if (IsDirectionalLightColorEnabled)
                {
                    map.DirectionalLightColor = DirectionalLightColor;
                }
                if (IsDirectionalLightDirectionEnabled)
                {
                    // Each component is evaluated separately against the script's local variables
                    // (when the parameter is an ILocalDataSource) and the global variables. The
                    // resulting vector is assigned as is.
                    map.DirectionalLightDirection = new Vector3D(DirectionalLightDirectionX.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), DirectionalLightDirectionY.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), DirectionalLightDirectionZ.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
                }
            }
        }
    }
}

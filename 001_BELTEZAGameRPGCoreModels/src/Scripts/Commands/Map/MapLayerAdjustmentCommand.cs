/*
 * Changes the colour mask and/or opacity of one layer of the map being rendered in the current
 * scene. The layer is chosen by a signed index that can come from a script variable. Each
 * adjustment is applied only when its Use flag is set.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapLayerAdjustmentCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class MapLayerAdjustmentCommand : MapCommand, Shared.Models.Scripts.Commands.ISystemCommand
{
    private Color colorMask = Color.White;

    // The signed layer index: 0 is the base layer, positive values count upper layers and negative
    // values count lower layers (see FindMapLayer).
    private VariableOrValue mapLayer = 0;

    private VariableOrValue opacity = 1.0f;

    private bool useColorMask;

    private bool useOpacity;

    public Color ColorMask
    {
        get => colorMask;
        set => UpdateProperty(ref colorMask, value);
    }

    public VariableOrValue MapLayer
    {
        get => mapLayer;
        set => UpdateProperty(ref mapLayer, value);
    }

    public VariableOrValue Opacity
    {
        get => opacity;
        set => UpdateProperty(ref opacity, value);
    }

    public bool UseColorMask
    {
        get => useColorMask;
        set => UpdateProperty(ref useColorMask, value);
    }

    public bool UseOpacity
    {
        get => useOpacity;
        set => UpdateProperty(ref useOpacity, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Adjust Map Layer";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Adjust Map Layer";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => MapLayerAdjustmentCommandOrder;

    public override void Execute(object parameter)
    {
        var scene = GameAgent.SceneEngine.Current as ISceneMapRendering;
        if (scene is not null)
        {
            // The index is evaluated using the script's local variables when the parameter is an
            // ILocalDataSource, plus the global variables. A missing map or layer makes the
            // command do nothing.
            var layer = FindMapLayer(scene.MapRenderAgent?.Map, MapLayer.EvaluateInteger((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
            if (layer is not null)
            {
                // A colour mask is applied only to parallax layers. On other layers it is silently
                // skipped.
                if (UseColorMask && layer.IsParallax)
                {
                    layer.ColorMask = ColorMask;
                }
                if (UseOpacity)
                {
                    // The opacity is clamped to 0–1 before use. For example, 1.7 becomes 1 and
                    // -0.2 becomes 0.
                    var opacity = MathAgent.Clamp(Opacity.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), 0, 1);
                    if (!layer.IsParallax)
                    {
                        // Non-parallax layers can only be fully shown or fully hidden. For
                        // example, 0.4 becomes 1, while 0 stays 0.
                        opacity = opacity <= 0 ? 0f : 1f;
                    }
                    layer.Opacity = opacity;
                }
            }
        }
    }

    // Out-of-range indexes snap to the farthest existing layer on that side. With one upper layer,
    // index 2 gives Min(1, 0) = 0, which is UpperLayers[0]. A positive index with no upper layers,
    // or a negative index with no lower layers, returns null.
    private MapLayer FindMapLayer(Models.Maps.Map map, int layer)
    {
        if (map is null)
        {
            return null;
        }
        else if (layer == 0)
        {
            return map.BaseLayer;
        }
        else if (layer > 0 && map.UpperLayers.Count > 0)
        {
            return map.UpperLayers[Math.Min(layer - 1, map.UpperLayers.Count - 1)];
        }
        else if (layer < 0 && map.LowerLayers.Count > 0)
        {
            // Lower layers are counted from the end of the list. With three lower layers, -1
            // returns LowerLayers[2], -3 returns LowerLayers[0], and -5 runs past the loop and
            // also falls back to LowerLayers[0].
            layer *= -1;
            var i = 1;
            for (var z = map.LowerLayers.Count - 1; z >= 0; --z)
            {
                if (i == layer)
                {
                    return map.LowerLayers[z];
                }
                ++i;
            }
            return map.LowerLayers[0];
        }
        else
        {
            return null;
        }
    }
}

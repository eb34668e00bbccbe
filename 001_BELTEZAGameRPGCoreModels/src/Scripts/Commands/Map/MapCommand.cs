/*
 * Base class for map-related script commands. It fixes the category, group order and editor colour
 * shared by all of them. Each subclass returns one of the order constants below as its SortOrder.
 */
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

public abstract class MapCommand : RPGCommand
{
    /// <summary>
    /// Sort positions within the map group. The values run from 0 for teleport up to 1000 for
    /// lighting.
    /// </summary>
    protected const int TeleportCommandOrder = 0;
    protected const int MapTileGetDetailsCommandOrder = 4;
    protected const int MapTilesetImageChangeCommandOrder = 10;
    protected const int MapLayerAdjustmentCommandOrder = 40;
    protected const int CameraAdjustmentCommandOrder = 100;
    protected const int CameraTypeCommandOrder = 105;
    protected const int CameraSetTargetCommandOrder = 110;
    protected const int WeatherAddCommandOrder = 200;
    protected const int WeatherChangeCommandOrder = 201;
    protected const int WeatherDeleteCommandOrder = 202;
    protected const int WeatherClearCommandOrder = 203;
    protected const int LightingAdjustmentCommandOrder = 1000;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Category => MapGroup;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int GroupOrder => MapGroupOrder;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override Color EditorColor { get; } = new(100, 255, 218);
}

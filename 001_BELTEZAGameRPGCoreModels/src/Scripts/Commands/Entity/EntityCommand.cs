/*
 * Base for entity and vehicle script commands. Every subclass gets the entity group, its group
 * order and one editor colour, and picks its sort order from the constants below.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity;

using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

public abstract class EntityCommand : RPGCommand
{
    /// <summary>
    /// Ignored by both Newtonsoft.Json and System.Text.Json, so these computed values are not
    /// written when a command is serialized.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Category => EntityGroup;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int GroupOrder => EntityGroupOrder;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override Color EditorColor { get; } = new Color(105, 240, 174);

    /// <summary>
    /// Entity commands use values 0 to 21 and vehicle commands 100 to 120, so the two kinds stay in
    /// separate ranges when ordered.
    /// </summary>
    protected const int EntitySpawnEntityCommandOrder = 0;
    protected const int EntityRemoveEntityCommandOrder = 1;
    protected const int EntityMovementCommandOrder = 10;
    protected const int EntityLocalVariableAccessCommandOrder = 20;
    protected const int EntityLocalSwitchAccessCommandOrder = 21;
    protected const int VehicleSpawnVehicleCommandOrder = 100;
    protected const int VehicleRemoveVehicleCommandOrder = 101;
    protected const int VehicleCancelDeboardingCommandOrder = 120;
}

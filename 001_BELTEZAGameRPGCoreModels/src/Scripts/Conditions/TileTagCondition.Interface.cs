/*
 * A condition that is true when the parameter is an IPhysicsObjectWithResults whose PhysicsResults
 * tags contain TileTag, which defaults to 0. Any other parameter gives false through the ??
 * fallback.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Conditions;

[JsonTypeRegistry(typeof(TileTagCondition), new[] { typeof(Condition) })]
public class TileTagCondition : Condition
{
    #region Properties

    public int TileTag { get; set; } = 0;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Tile Tag Collision";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => 299;

    #endregion

    #region Methods

    public override bool Evaluate(object parameter) => (parameter as IPhysicsObjectWithResults)?.PhysicsResults.Tags.Contains(TileTag) ?? false;

    #endregion
}

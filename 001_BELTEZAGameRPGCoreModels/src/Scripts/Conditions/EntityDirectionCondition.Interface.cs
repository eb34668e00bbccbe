/*
 * A condition that is true when the parameter is an IPhysicsObject whose Direction equals the
 * configured Direction, which defaults to South. Any other parameter, including null, gives false,
 * because a null-propagated direction never equals an enum value.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Conditions;

[JsonTypeRegistry(typeof(EntityDirectionCondition), new[] { typeof(Condition) })]
public class EntityDirectionCondition : Condition
{
    #region Properties

    public CardinalDirection Direction { get; set; } = CardinalDirection.South;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Entity Direction";

    // This sorts right after HeroDirectionCondition, which uses 200.
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => 201;

    #endregion

    #region Methods

    public override bool Evaluate(object parameter) => (parameter as IPhysicsObject)?.Direction == Direction;

    #endregion
}

/*
 * A condition that is true when the first active party member faces the configured Direction,
 * which defaults to South.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Conditions;

[JsonTypeRegistry(typeof(HeroDirectionCondition), new[] { typeof(Condition) })]
public class HeroDirectionCondition : Condition
{
    #region Properties

    public CardinalDirection Direction { get; set; } = CardinalDirection.South;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Hero Direction";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder
    {
        get
        {
            return 200;
        }
    }

    #endregion

    #region Methods

    // The parameter is ignored. If OptimizedFirstOrDefault yields null or a member that is not an
    // IPhysicsObject, the lifted comparison is false.
    public override bool Evaluate(object parameter) => (RPGAgent.Party.ActiveMembers.OptimizedFirstOrDefault() as IPhysicsObject)?.Direction == Direction;

    #endregion
}

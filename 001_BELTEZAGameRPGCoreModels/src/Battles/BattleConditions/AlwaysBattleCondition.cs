/*
 * A battle condition that is met every time: Evaluate ignores whatever parameters it is given and
 * returns true, and its fixed Name is never serialized.
 */
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleConditions;

[JsonTypeRegistry(typeof(AlwaysBattleCondition), typeof(BattleCondition))]
public class AlwaysBattleCondition : BattleCondition
{
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Always";

    public override bool Evaluate(params object[] parameters) => true;
}

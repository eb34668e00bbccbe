/*
 * A program element whose battle action has only its user set and no coded action, so running it
 * changes nothing. It serves as an empty step in a battle program.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(NothingBattleProgramElement), typeof(BattleProgramElement))]
public class NothingBattleProgramElement : BattleProgramElement
{
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Do Nothing";

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();

        action.User = battler;
        return action;
    }
}

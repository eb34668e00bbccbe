/*
 * A program element that pauses the battle: its action builds a script holding one WaitCommand
 * with the configured Duration and runs it through the battle manager's script handler.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(WaitBattleProgramElement), typeof(BattleProgramElement))]
public class WaitBattleProgramElement : BattleProgramElement
{
    private int duration;

    public int Duration { get => duration; set => UpdateProperty(ref duration, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Wait";

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();
        action.User = battler;
        action.CodedAction = () =>
        {
            // The handler is fetched and the script is built each time the action runs, so
            // Duration is read at run time and every run gets a fresh script.
            var handler = RPGAgent.BattleManager.ScriptHandler;
            var script = new Script
            {
                Commands = new List<Command>
                {
                    new WaitCommand
                    {
                        // Duration is passed to the WaitCommand unchanged, so it is in whatever
                        // units WaitCommand uses.
                        Duration = Duration
                    }
                }
            };

            handler.Execute(script);
        };

        return action;
    }
}

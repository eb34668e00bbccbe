/*
 * A program element that swaps the acting battler for a different enemy when its battle action
 * runs. The battle scene drops the old battler and adds a new enemy, chosen by EnemyID and Rank,
 * in the same slot.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(SelfSwitchEnemyBattleProgramElement), typeof(BattleProgramElement))]
public class SelfSwitchEnemyBattleProgramElement : BattleProgramElement
{
    private int enemyID = 0;
    private bool includeCounter = false;
    private int rank = 0;

    public int EnemyID { get => enemyID; set => UpdateProperty(ref enemyID, value); }
    public bool IncludeCounter { get => includeCounter; set => UpdateProperty(ref includeCounter, value); }
    public int Rank { get => rank; set => UpdateProperty(ref rank, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Replace Enemy";

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();
        action.User = battler;
        action.CodedAction = () =>
        {
            var scene = GameAgent.SceneEngine.Find<ISceneBattle>();
            // These checks run when the action executes. With no battle scene, or with a null or
            // disposed battler, the action does nothing.
            if (battler != null &&
                !battler.IsDisposed && scene != null)
            {
                scene.RemoveBattler(battler);

                var current = scene.AddEnemyBattler(EnemyID, Rank, battler.Slot);
                // The start and virtual positions are carried over so the replacement stands where
                // the old battler stood. Counter is copied only when IncludeCounter is set.
                current.StartingPosition = battler.StartingPosition;
                current.VirtualPosition = battler.VirtualPosition;

                if (IncludeCounter)
                {
                    current.Counter = battler.Counter;
                }
            }
        };

        return action;
    }
}

/*
 * A program element that, when its action runs, switches a battler's character animation to a
 * battle pose picked by index from the RPG database.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(BattlePoseBattleProgramElement), typeof(BattleProgramElement))]
public class BattlePoseBattleProgramElement : BattleProgramElement
{
    private int battlePoseIndex;

    public int BattlePoseIndex { get => battlePoseIndex; set => UpdateProperty(ref battlePoseIndex, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Set Battle Pose";

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();
        action.User = battler;
        action.CodedAction = () =>
        {
            // The pose is looked up when the action runs, not when it is built, so the index in
            // effect at that moment is used. An index with no pose leaves the animation unchanged.
            var pose = RPGAgent.Database.BattlePoses.GetValueAtIndexOrDefault(BattlePoseIndex);
            if (pose != null)
            {
                battler.CharacterModelAnimation = pose;
            }
        };

        return action;
    }
}

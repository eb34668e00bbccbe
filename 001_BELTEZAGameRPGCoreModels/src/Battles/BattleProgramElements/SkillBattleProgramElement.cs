/*
 * A program element that makes the battler use a skill, given by its database index in Skill.
 * Instead of a coded action, it fills in the action's SkillUse, UseScope and Targets.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleProgramElements;

[JsonTypeRegistry(typeof(SkillBattleProgramElement), typeof(BattleProgramElement))]
public class SkillBattleProgramElement : BattleProgramElement
{
    private int rank = 0;
    private int skill = -1;

    public int Rank { get => rank; set => UpdateProperty(ref rank, value); }
    public int Skill { get => skill; set => UpdateProperty(ref skill, value); }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Use Skill";

    public override IBattleAction GetBattleAction(IBattler battler)
    {
        var action = GameAgent.Composer.CreateNew<IBattleAction>();
        action.User = battler;
        action.SkillUse = new SkillModelReference { IsReferenceIndex = true, Identifier = Skill };

        // Targets are chosen now, when the action is built, not when it runs. If the index
        // resolves to no skill, the scope and targets stay unset.
        var skill = action.SkillUse.Get<Skill>();
        if (skill != null)
        {
            action.UseScope = skill.UseScope;
            action.Targets = RPGAgent.BattleManager.SelectTargets(skill.UseScope, battler);
        }

        return action;
    }
}

/*
 * Manages a hero's skills: teaching and forgetting them, loading them from a saved skill state,
 * checking whether a statistics container blocks a skill, and using a skill slot on party targets.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Core;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Agents.Skills
{
    public interface ISkillManager : ICoreInterface
    {
        bool Forget(IHero hero, Skill skill);

        bool IsUseBlocked(Skill skill, StatisticsContainer statisticsContainer);

        void Load(IHero hero, HeroSkillState state);

        /// <summary>
        /// Rank and growth default to zero when omitted.
        /// </summary>
        bool Teach(IHero hero, Skill skill, int rank = 0, int growth = 0);

        bool UseOnParty(SkillSlot slot, IEnumerable<IHero> targets);
    }
}

using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Agents.Skills
{
    /// <summary>
    /// Keeps the heroes' skill slots: one slot per known skill, ordered by the skill's database
    /// index.
    /// </summary>
    public class SkillManager : ISkillManager
    {
        #region Properties

        /// <inheritdoc />
        public bool IsSealed => false;

        #endregion

        #region Methods

        /// <summary>
        /// Removes the hero's slot of the skill. Returns false when the hero does not know it.
        /// </summary>
        public bool Forget(IHero hero, Skill skill)
        {
            if (hero == null || skill == null)
                return false;

            var index = RPGAgent.Database.Skills.Items.IndexOf(skill);
            var slots = new List<SkillSlot>(hero.Skills);
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].ReferenceSkillIndex == index)
                {
                    // Unhooks the slot from the hero's recalculations.
                    slots[i].Hero = null;
                    slots.RemoveAt(i);
                    hero.Skills = slots;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A skill is blocked for a container when one of its active status effects excludes the
        /// skill or the skill's type.
        /// </summary>
        public bool IsUseBlocked(Skill skill, StatisticsContainer statisticsContainer)
        {
            if (skill == null || statisticsContainer == null)
                return false;

            var index = RPGAgent.Database.Skills.Items.IndexOf(skill);
            foreach (var statusEffect in statisticsContainer.StatusEffects)
            {
                if (statusEffect == null)
                    continue;

                if (statusEffect.MutuallyExclusiveSkills.Contains(index))
                    return true;

                if (skill.SkillType >= 0 && statusEffect.MutuallyExclusiveSkillTypes.Contains(skill.SkillType))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds a saved slot and gives it to the hero, replacing the slot of the same skill
        /// that the hero may have learned again while being initialized. A state whose skill is no
        /// longer in the database is skipped.
        /// </summary>
        public void Load(IHero hero, HeroSkillState state)
        {
            if (hero == null || state == null || RPGAgent.Database.Skills.GetValueAtIndexOrDefault(state.ReferenceIndex) == null)
                return;

            var slot = new SkillSlot()
            {
                UniqueID = state.UniqueID,
                ReferenceSkillIndex = state.ReferenceIndex,
            };
            SetRankAndGrowth(slot, state.Rank, state.Growth);
            slot.Uses = state.Uses;
            slot.Tags = state.Tags ?? new Tags();
            slot.Statistics.PermanentModifiers = state.Values ?? new PermanentStatisticsProvider();

            if (state.StoreValues != null)
            {
                foreach (var value in state.StoreValues)
                {
                    if (slot.Statistics.Current.ContainsKey(value.Key))
                        slot.Statistics.SetValue(value.Key, value.Value);
                }
            }

            var slots = new List<SkillSlot>(hero.Skills);
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].ReferenceSkillIndex == state.ReferenceIndex)
                {
                    slots[i].Hero = null;
                    slots.RemoveAt(i);
                    i--;
                }
            }

            AddSlot(hero, slots, slot);
        }

        /// <summary>
        /// Gives the hero a new slot of the skill at the given rank and growth. Returns false when
        /// the skill is null, not in the database, or already known.
        /// </summary>
        public bool Teach(IHero hero, Skill skill, int rank = 0, int growth = 0)
        {
            if (hero == null || skill == null)
                return false;

            var index = RPGAgent.Database.Skills.Items.IndexOf(skill);
            if (index < 0)
                return false;

            for (int i = 0; i < hero.Skills.Count; i++)
            {
                if (hero.Skills[i].ReferenceSkillIndex == index)
                    return false;
            }

            var slot = new SkillSlot()
            {
                ReferenceSkillIndex = index,
            };
            SetRankAndGrowth(slot, rank, growth);

            AddSlot(hero, new List<SkillSlot>(hero.Skills), slot);

            return true;
        }

        /// <summary>
        /// Uses the skill of the slot: its scope may widen or pick the targets, nothing happens if
        /// the use would change nothing and the settings prevent pointless use, each target then
        /// takes the target effects if its success roll passes, and last the user pays the cost
        /// through the user effects. Returns true when at least one target was affected.
        /// </summary>
        public bool UseOnParty(SkillSlot slot, IEnumerable<IHero> targets)
        {
            var skill = slot?.Skill;
            if (skill == null || targets == null || !slot.IsUseable)
                return false;

            var user = slot.Hero;

            if (skill.UseScope is UseScope.Allies or UseScope.Everyone)
            {
                targets = RPGAgent.Party.ActiveMembers;
            }
            else if (skill.UseScope is UseScope.RandomAlly or UseScope.Random)
            {
                if (RPGAgent.Party.ActiveMembers.Count == 0)
                    return false;

                targets = [RPGAgent.Party.ActiveMembers[MathAgent.RandomInteger(RPGAgent.Party.ActiveMembers.Count)]];
            }

            var targetList = new List<IHero>(targets);
            var targetEffects = new Dictionary<IHero, IDictionary<string, int>>();
            foreach (var target in targetList)
                targetEffects[target] = skill.TargetEffectTable.CalculateTargetStatisticEffects(slot.Statistics, user?.Statistics, target.Statistics);

            if (RPGAgent.Database.System.Skills.PreventPointlessUse && !TraitEffectTable.IsUseful(skill.UserEffectTable, skill.TargetEffectTable, targetEffects, user, targetList))
                return false;

            var result = false;
            foreach (var target in targetList)
            {
                // The success formula gives the chance out of 100, rolled for each target.
                if (!string.IsNullOrWhiteSpace(skill.SuccessFormula))
                {
                    var chance = skill.SuccessFormula.EvaluateFormulaAsInteger(new Dictionary<string, StatisticsContainer>()
                    {
                        { string.Empty, slot.Statistics ?? StatisticsContainer.Empty },
                        { "User", user?.Statistics ?? StatisticsContainer.Empty },
                        { "Target", target.Statistics ?? StatisticsContainer.Empty },
                    });

                    if (!MathAgent.RandomSuccessCheck(chance))
                        continue;
                }

                RPGAgent.StatusEffectManager.ApplyOnSkillTarget(target.Statistics, slot);
                result = true;
            }

            // The cost is paid once the skill is used, even when every roll failed.
            if (user != null)
                RPGAgent.StatusEffectManager.ApplyOnSkillUser(user.Statistics, slot);

            return result;
        }

        /// <summary>
        /// Links the slot to the hero and stores the hero's slots, ordered by skill index.
        /// </summary>
        private static void AddSlot(IHero hero, List<SkillSlot> slots, SkillSlot slot)
        {
            slot.Hero = hero;
            slots.Add(slot);
            slots.Sort(SortedSkillSlotComparison.Instance);
            hero.Skills = slots;
        }

        /// <summary>
        /// The skill index must be set first: it creates the slot's core provider, which then
        /// takes the rank and growth. Each of them moves the other into its band, so a growth of
        /// zero (not given) is left out, or it would pull the rank back down.
        /// </summary>
        private static void SetRankAndGrowth(SkillSlot slot, int rank, int growth)
        {
            slot.Rank = rank;
            if (growth != 0)
                slot.Growth = growth;
        }

        #endregion
    }
}

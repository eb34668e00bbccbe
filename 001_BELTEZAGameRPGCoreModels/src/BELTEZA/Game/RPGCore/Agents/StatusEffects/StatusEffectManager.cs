using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Agents.StatusEffects
{
    /// <summary>
    /// Applies and removes status effects through the statistics container: an active effect is a
    /// StatusEffectStatisticsProvider among the container's trait effect providers, and the
    /// container itself handles mutual exclusion and the exit table.
    /// </summary>
    public class StatusEffectManager : IStatusEffectManager
    {
        #region Properties

        /// <summary>
        /// Gets the status effects that can be entered; always empty.
        /// </summary>
        public IReadOnlyList<StatusEffect> EnterableStatusEffects => Array.Empty<StatusEffect>();

        /// <inheritdoc />
        public bool IsSealed => false;

        #endregion

        #region Methods

        /// <summary>
        /// Applies the rows of the table that the statistic calculation of a trait effect table
        /// does not cover: state rows add or remove status effects, switch and variable rows write
        /// the global data, and slot, type, tag, physical property and skill rows change the
        /// container once. Statistic and formula rows are left out, since the caller adds those
        /// values itself (see TraitEffectTable.Apply).
        /// </summary>
        public void Apply(StatisticsContainer statisticsContainer, TraitEffectTable traitEffectTable)
        {
            if (statisticsContainer == null || traitEffectTable == null)
                return;

            foreach (var row in traitEffectTable.Rows)
            {
                switch (row.TraitType)
                {
                    case TraitType.EquipmentSlot:
                        statisticsContainer.AddEquipmentSlot(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    case TraitType.ItemType:
                        statisticsContainer.AddItemType(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    case TraitType.PhysicalProperty:
                        statisticsContainer.AddPhysicsProperty(row.FormulaName, row.ScaleModifier);
                        break;
                    case TraitType.Skill:
                        TeachSkill(statisticsContainer, row);
                        break;
                    case TraitType.SkillType:
                        statisticsContainer.AddSkillType(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    case TraitType.State:
                        HandleStateTraitRow(statisticsContainer, row, false);
                        break;
                    case TraitType.TileTag:
                        statisticsContainer.AddTileTag(row.TraitIndex, row.IsAdd ? 1 : -1);
                        break;
                    case TraitType.GlobalSwitch:
                        if (0 <= row.TraitIndex && row.TraitIndex < GameAgent.GlobalData.Switches.Length)
                            GameAgent.GlobalData.Switches[row.TraitIndex] = row.IsFlagSet;
                        break;
                    case TraitType.GlobalVariable:
                        if (0 <= row.TraitIndex && row.TraitIndex < GameAgent.GlobalData.Variables.Length)
                        {
                            // The formula sees the container's current values under "Target", as
                            // the formulas of status effects do.
                            var value = row.Formula.EvaluateFormulaAsInteger(new Dictionary<string, StatisticsContainer>()
                            {
                                { "Target", statisticsContainer }
                            });
                            GameAgent.GlobalData.Variables[row.TraitIndex].Set(value);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the status effect as a new provider of the container, unless the container already
        /// has it. The container may still refuse it because of a mutually exclusive effect of
        /// higher priority.
        /// </summary>
        public void Apply(StatisticsContainer statisticsContainer, StatusEffect statusEffect, Dictionary<string, int> values = null, bool isSourceEquipment = false)
        {
            if (statisticsContainer == null || statusEffect == null)
                return;

            var index = RPGAgent.Database.StatusEffects.Items.IndexOf(statusEffect);
            if (index < 0 || statisticsContainer.StatusEffects.Contains(statusEffect))
                return;

            var provider = new StatusEffectStatisticsProvider()
            {
                Index = index,
                IsSourceEquipment = isSourceEquipment,
            };

            // Values feed the formulas of the effect's ongoing table.
            if (values != null)
                provider.Values = values;

            statisticsContainer.Add(provider);
        }

        /// <summary>
        /// Adds or removes the result's status effect, with the result's statistic contributions as
        /// the values of an added effect.
        /// </summary>
        public void ApplyOnBattleActionResult(StatisticsContainer statisticsContainer, StateBattleActionResult result)
        {
            if (result == null)
                return;

            if (result.IsAdd)
                Apply(statisticsContainer, result.StatusEffect, result.Statistics);
            else
                Remove(statisticsContainer, result.StatusEffect);
        }

        /// <summary>
        /// Handles the state rows of the equipment's trait table that its rank has reached; the
        /// effects they add are marked as coming from equipment.
        /// </summary>
        public void ApplyOnEquip(StatisticsContainer statisticsContainer, Equipment equipment)
        {
            var traitTable = equipment?.TraitTable;
            if (statisticsContainer == null || traitTable == null)
                return;

            var rank = equipment.Rank;
            foreach (var row in traitTable.Rows)
            {
                if (row.IsState && (row.Rank <= rank || traitTable.RankIndex == -1))
                    HandleStateTraitRow(statisticsContainer, row, true);
            }
        }

        /// <summary>
        /// Applies the item's trait effect table to the container: its statistic changes, then its
        /// other rows.
        /// </summary>
        public void ApplyOnItemUse(StatisticsContainer statisticsContainer, Item item)
        {
            var table = item?.TraitEffectTable;
            if (statisticsContainer == null || table == null)
                return;

            statisticsContainer.AddValues(table.CalculateTargetStatisticEffects(null, null, statisticsContainer));
            Apply(statisticsContainer, table);
        }

        /// <summary>
        /// Applies the skill's target effect table to the container, with the slot's statistics as
        /// the source and the slot's hero as the user.
        /// </summary>
        public void ApplyOnSkillTarget(StatisticsContainer statisticsContainer, SkillSlot skill)
        {
            var table = skill?.Skill?.TargetEffectTable;
            if (statisticsContainer == null || table == null)
                return;

            statisticsContainer.AddValues(table.CalculateTargetStatisticEffects(skill.Statistics, skill.Hero?.Statistics, statisticsContainer));
            Apply(statisticsContainer, table);
        }

        /// <summary>
        /// Applies the skill's user effect table to the container of its user, which pays the
        /// skill's cost.
        /// </summary>
        public void ApplyOnSkillUser(StatisticsContainer statisticsContainer, SkillSlot skill)
        {
            var table = skill?.Skill?.UserEffectTable;
            if (statisticsContainer == null || table == null)
                return;

            statisticsContainer.AddValues(table.CalculateUserStatisticEffects(skill.Statistics, statisticsContainer, null));
            Apply(statisticsContainer, table);
        }

        /// <summary>
        /// Adding is possible when the container lacks the effect and no active effect of higher
        /// priority excludes it; removing when the container has it.
        /// </summary>
        public bool CanStatusEffectBeApplied(StatisticsContainer statisticsContainer, bool isAdd, StatusEffect statusEffect)
        {
            if (statisticsContainer == null || statusEffect == null)
                return false;

            var isActive = statisticsContainer.StatusEffects.Contains(statusEffect);
            if (!isAdd)
                return isActive;

            if (isActive)
                return false;

            var index = RPGAgent.Database.StatusEffects.Items.IndexOf(statusEffect);
            foreach (var activeEffect in statisticsContainer.StatusEffects)
            {
                if (activeEffect != null && activeEffect.MutuallyExclusiveEffects.Contains(index) && activeEffect.Priority > statusEffect.Priority)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Adds or removes the status effect that the row points at, by its IsStateAdd flag.
        /// </summary>
        public void HandleStateTraitRow(StatisticsContainer statisticsContainer, BaseTraitRow trait, bool isSourceEquipment = false)
        {
            if (trait == null)
                return;

            var statusEffect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(trait.TraitIndex);
            if (trait.IsStateAdd)
                Apply(statisticsContainer, statusEffect, null, isSourceEquipment);
            else
                Remove(statisticsContainer, statusEffect);
        }

        /// <summary>
        /// Removes one provider of the status effect from the container, which also applies the
        /// effect's exit table.
        /// </summary>
        public void Remove(StatisticsContainer statisticsContainer, StatusEffect statusEffect)
        {
            if (statisticsContainer == null || statusEffect == null)
                return;

            for (int i = 0; i < statisticsContainer.TraitEffectProviders.Count; i++)
            {
                if (statisticsContainer.TraitEffectProviders[i] is StatusEffectStatisticsProvider provider && provider.StatusEffect == statusEffect)
                {
                    statisticsContainer.Remove(provider);
                    return;
                }
            }
        }

        /// <summary>
        /// A skill row teaches its skill to the party member that owns the container, with the
        /// row's value as rank or growth, as the container's own skill rows do.
        /// </summary>
        private static void TeachSkill(StatisticsContainer statisticsContainer, TraitEffectRow row)
        {
            var members = RPGAgent.Party?.Members;
            for (int i = 0; i < members?.Count; i++)
            {
                if (members[i].Statistics == statisticsContainer)
                {
                    RPGAgent.SkillManager.Teach(members[i], RPGAgent.Database.Skills.GetValueAtIndexOrDefault(row.TraitIndex), row.IsRank ? row.ValueModifier : 0, row.IsRank ? 0 : row.ValueModifier);
                    return;
                }
            }
        }

        #endregion
    }
}

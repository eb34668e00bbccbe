/*
 * Applies and removes status effects on a statistics container, driven by trait effect tables,
 * battle action results, equipping, item use, and skill use from both the user and the target
 * side. A single effect can be applied with optional named integer values and a flag marking
 * equipment as its source, and a separate check decides whether an addition or a removal is
 * allowed.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Core;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Agents.StatusEffects
{
    public interface IStatusEffectManager : ICoreInterface
    {
        IReadOnlyList<StatusEffect> EnterableStatusEffects { get; }

        void Apply(StatisticsContainer statisticsContainer, TraitEffectTable traitEffectTable);

        void ApplyOnBattleActionResult(StatisticsContainer statisticsContainer, StateBattleActionResult result);

        void ApplyOnEquip(StatisticsContainer statisticsContainer, Equipment equipment);

        void ApplyOnItemUse(StatisticsContainer statisticsContainer, Item item);

        void ApplyOnSkillTarget(StatisticsContainer statisticsContainer, SkillSlot skill);

        void ApplyOnSkillUser(StatisticsContainer statisticsContainer, SkillSlot skill);

        /// <summary>
        /// When omitted, values stays null and isSourceEquipment stays false.
        /// </summary>
        void Apply(StatisticsContainer statisticsContainer, StatusEffect statusEffect, Dictionary<string, int> values = null, bool isSourceEquipment = false);

        bool CanStatusEffectBeApplied(StatisticsContainer statisticsContainer, bool isAdd, StatusEffect statusEffect);

        void HandleStateTraitRow(StatisticsContainer statisticsContainer, BaseTraitRow trait, bool isSourceEquipment = false);

        void Remove(StatisticsContainer statisticsContainer, StatusEffect statusEffect);
    }
}

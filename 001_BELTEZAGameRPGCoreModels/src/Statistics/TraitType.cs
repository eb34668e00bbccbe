/*
 * Enumerates the eleven kinds of trait, from statistics, skills, states and formulas to equipment
 * slots, item and skill types, physical properties, tile tags and global switches and variables.
 * Multi-word members carry a spaced Description label for display.
 */
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public enum TraitType
    {
        Statistic,
        Skill,
        State,
        Formula,
        [Description("Equipment Slot")]
        EquipmentSlot,
        [Description("Item Type")]
        ItemType,
        [Description("Skill Type")]
        SkillType,
        [Description("Physical Property")]
        PhysicalProperty,
        [Description("Tile Tag")]
        TileTag,
        [Description("Global Switch")]
        GlobalSwitch,
        [Description("Global Variable")]
        GlobalVariable
    }
}

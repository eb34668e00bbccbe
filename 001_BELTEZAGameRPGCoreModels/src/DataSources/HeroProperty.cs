using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Hero
    /// </summary>
    public enum HeroProperty
    {
        /// <summary>
        /// The name
        /// </summary>
        [Description("Name")]
        Name,
        /// <summary>
        /// The character reference index, see BELTEZA/GC/RPG/DB.Heroes.<BaseSpriteIndex>.Reference<CharacterReferenceIndex>
        /// </summary>
        [Description("Character Reference Index")]
        CharacterReferenceIndex,
        /// <summary>
        /// The statistics value by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Value at Index")]
        StatisticsValueByIndex,
        /// <summary>
        /// The statistics value by formula name [0..)
        /// </summary>
        [Description("Statistic Value by Formula Name")]
        StatisticsValueByFormulaName,
        /// <summary>
        /// The statistics formula name by index [0.. STATISTICSCOUNT)
        /// </summary>
        [Description("Statistic Formula Name at Index")]
        StatisticsFormulaNameByIndex,
        /// <summary>
        /// The statistics count
        /// </summary>
        [Description("Statistic Count")]
        StatisticsCount,
        /// <summary>
        /// The skill unique ID by index [0.. SKILLSCOUNT) where unqiueID refers to a valid value from BELTEZA/GC/RPG/DB.Skills.Items.Reference<UniqueID>
        /// </summary>
        [Description("Skill Unique ID at Index")]
        SkillUniqueID,
        /// <summary>
        /// The skill count
        /// </summary>
        [Description("Skill Count")]
        SkillCount,
        /// <summary>
        /// The equipment unique ID by index [0.. EQUIPMENTCOUNT) where unqiueID refers to a valid value from BELTEZA/GC/RPG/DB.Equipment.Items.Reference<UniqueID>
        /// </summary>
        [Description("Equipment Unique ID at Index")]
        EquipmentUniqueID,
        /// <summary>
        /// The equipment count
        /// </summary>
        [Description("Equipment Count")]
        EquipmentCount,
        /// <summary>
        /// The item type by index [0.. ITEMTYPECOUNT) where the bits for the integer correspond with BELTEZA/GC/RPG/DB.Items.<BaseItemType>.Items
        /// </summary>
        [Description("Item Type at Index")]
        ItemTypeByIndex,
        /// <summary>
        /// The item type count
        /// </summary>
        [Description("Item Type Count")]
        ItemTypeCount,
        /// <summary>
        /// The unique ID of an equipment slot the hero can equip in, use BELTEZA.Game.RPGCore.Interfaces/<BaseEquipmentSlot>.UniqueID
        /// </summary>
        [Description("Equipment Slot Unique ID at Index")]
        EquipmentSlotUniqueID,
        /// <summary>
        /// The class index of a class the hero can equip in, use BELTEZA.Game.RPGCore.Interfaces/<BaseClass>.ReferenceIndex
        /// </summary>
        [Description("Class at Index")]
        ClassAtIndex,
        /// <summary>
        /// The class count
        /// </summary>
        [Description("Class Count")]
        ClassCount,
        /// <summary>
        /// The tag
        /// </summary>
        [Description("Tag")]
        Tag,
    }
}

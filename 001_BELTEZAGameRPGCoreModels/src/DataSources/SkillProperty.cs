using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Skill
    /// </summary>
    public enum SkillProperty
    {
        /// <summary>
        /// The name
        /// </summary>
        [Description("Name")]
        Name,
        /// <summary>
        /// The description
        /// </summary>
        [Description("Description")]
        Description,
        /// <summary>
        /// The skill reference index
        /// </summary>
        [Description("Skill Reference Index")]
        SkillReferenceIndex,
        /// <summary>
        /// The sound identifier
        /// </summary>
        [Description("Sound Effect Name")]
        SoundID,
        /// <summary>
        /// The sound pan
        /// </summary>
        [Description("Sound Effect Pan")]
        SoundPan,
        /// <summary>
        /// The sound pitch
        /// </summary>
        [Description("Sound Pitch")]
        SoundPitch,
        /// <summary>
        /// The sound volume
        /// </summary>
        [Description("Sound Volume")]
        SoundVolume,
        /// <summary>
        /// The skill type
        /// </summary>
        [Description("Skill Type")]
        SkillType,
        /// <summary>
        /// The use scope
        /// </summary>
        [Description("Use Scope")]
        UseScope,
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
        /// The tag
        /// </summary>
        [Description("Tag")]
        Tag,
    }
}

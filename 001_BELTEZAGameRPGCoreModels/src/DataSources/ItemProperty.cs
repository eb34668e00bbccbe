using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Item + Equipment 
    /// </summary>
    public enum ItemProperty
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
        /// The global script reference index
        /// </summary>
        [Description("Global Script Reference Index")]
        GlobalScriptReferenceIndex,
        /// <summary>
        /// The item type
        /// </summary>
        [Description("Item Type")]
        ItemType,
        /// <summary>
        /// The random maximum uses
        /// </summary>
        [Description("Random Maximum Uses")]
        RandomMaximumUses,
        /// <summary>
        /// The random minimum uses
        /// </summary>
        [Description("Random Minimum Uses")]
        RandomMinimumUses,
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
        /// The traits count
        /// </summary>
        [Description("Traits Count")]
        TraitsCount,
        /// <summary>
        /// The uses
        /// </summary>
        [Description("Uses")]
        Uses,
        /// <summary>
        /// The use scope
        /// </summary>
        [Description("Use Scope")]
        UseScope,
        /// <summary>
        /// The database reference index
        /// </summary>
        [Description("Database Reference Index")]
        DatabaseReferenceIndex,
        /// <summary>
        /// The tag
        /// </summary>
        [Description("Tag")]
        Tag,
    }
}

using System;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    /// <summary>
    /// Raised when a trait row teaches a skill: the skill's database index, with the rank and
    /// growth it is taught at.
    /// </summary>
    public class SkillChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for the skill at the given database index.
        /// </summary>
        public SkillChangedEventArgs(int referenceSkillIndex, int skillRank, int skillGrowth)
        {
            ReferenceSkillIndex = referenceSkillIndex;
            SkillRank = skillRank;
            SkillGrowth = skillGrowth;
        }

        /// <summary>
        /// Gets the index of the skill in the skill database.
        /// </summary>
        public int ReferenceSkillIndex { get; }

        /// <summary>
        /// Gets the growth the skill is taught at.
        /// </summary>
        public int SkillGrowth { get; }

        /// <summary>
        /// Gets the rank the skill is taught at.
        /// </summary>
        public int SkillRank { get; }
    }
}

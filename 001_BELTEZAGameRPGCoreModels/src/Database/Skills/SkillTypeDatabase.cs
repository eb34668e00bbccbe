using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Skills
{
    /// <summary>
    /// Defines a database of skill types in the skills system database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Skills.SkillType}" />
    public class SkillTypeDatabase : ObservableDatabaseSet<SkillType>
    {
    }
}

using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Skills
{
    /// <summary>
    /// Defines a database of skills in the skills system database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Skills.Skill}" />
    public class SkillDatabase : ObservableDatabaseSet<Skill>
    {
    }
}

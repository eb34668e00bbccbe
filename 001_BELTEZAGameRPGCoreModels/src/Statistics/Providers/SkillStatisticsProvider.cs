/*
 * Takes its statistics from the skill at Index in the database's Skills items, through the shared
 * reference-provider logic.
 */
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Skills;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers;

public class SkillStatisticsProvider : ReferenceStatisticsProvider<Skill>
{
    protected override BulkObservableCollection<Skill> ReferenceCollection => RPGAgent.Database.Skills.Items;
}

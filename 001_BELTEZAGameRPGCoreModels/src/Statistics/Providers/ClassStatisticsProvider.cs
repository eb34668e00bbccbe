/*
 * Supplies statistics for character classes from RPGAgent.Database.Classes.Items, with
 * IncludeAllStatistics set to true.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public class ClassStatisticsProvider : ReferenceStatisticsProvider<Class>
    {
        protected override bool IncludeAllStatistics => true;
        protected override BulkObservableCollection<Class> ReferenceCollection => RPGAgent.Database.Classes.Items;
    }
}

/*
 * Supplies statistics for enemies from RPGAgent.Database.Enemies.Items, with IncludeAllStatistics
 * set to true.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public class EnemyStatisticsProvider : ReferenceStatisticsProvider<Enemy>
    {
        protected override bool IncludeAllStatistics => true;
        protected override BulkObservableCollection<Enemy> ReferenceCollection => RPGAgent.Database.Enemies.Items;
    }
}

/*
 * Supplies statistics for equipment from RPGAgent.Database.Equipment.Items, keeping the inherited
 * IncludeAllStatistics value.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public class EquipmentStatisticsProvider : ReferenceStatisticsProvider<Equipment>
    {
        protected override BulkObservableCollection<Equipment> ReferenceCollection => RPGAgent.Database.Equipment.Items;
    }
}

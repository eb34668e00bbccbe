using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Statistics
{
    /// <summary>
    /// Defines a list of status effects used in the status effects system database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Statistics.StatusEffect}" />
    public class StatusEffectDatabase : ObservableDatabaseSet<StatusEffect>
    {
    }
}

using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Enemies
{
    /// <summary>
    /// Defines a list of enemies in the enemies system database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Enemies.Enemy}" />
    public class EnemyDatabase : ObservableDatabaseSet<Enemy>
    {
    }
}

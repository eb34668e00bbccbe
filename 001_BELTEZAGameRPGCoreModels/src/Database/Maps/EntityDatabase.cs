using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Maps
{
    /// <summary>
    /// Defines known detailed configuration for entities in the entity database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Maps.RPGEntity}" />
    public class EntityDatabase : ObservableDatabaseSet<RPGEntity>
    {
    }
}

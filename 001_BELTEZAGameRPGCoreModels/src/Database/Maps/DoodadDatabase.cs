using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Maps
{
    /// <summary>
    /// Defines a list of doodads in the maps configuration database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Maps.Doodad}" />
    public class DoodadDatabase : ObservableDatabaseSet<Doodad>
    {
    }
}

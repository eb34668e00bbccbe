using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Maps
{
    /// <summary>
    /// Defines a database of tile tags in the Maps System database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Maps.TileTag}" />
    public class TileTagDatabase : ObservableDatabaseSet<TileTag>
    {
    }
}

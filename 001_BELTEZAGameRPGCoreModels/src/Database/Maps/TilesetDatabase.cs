using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Maps
{
    /// <summary>
    /// Defines a list of tilesets in the maps configuration database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Maps.Tileset}" />
    public class TilesetDatabase : ObservableDatabaseSet<Tileset>
    {
    }
}

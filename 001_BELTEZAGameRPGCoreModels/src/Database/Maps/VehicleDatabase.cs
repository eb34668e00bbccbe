using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Maps
{
    /// <summary>
    /// Defines a list of vehicle configurations in the Maps System database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Maps.Vehicle}" />
    public class VehicleDatabase : ObservableDatabaseSet<Vehicle>
    {
    }
}

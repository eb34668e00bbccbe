using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Items
{
    /// <summary>
    /// Defines a list of equipment items in the equipment system database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Items.Equipment}" />
    public class EquipmentDatabase : ObservableDatabaseSet<Equipment>
    {
    }
}

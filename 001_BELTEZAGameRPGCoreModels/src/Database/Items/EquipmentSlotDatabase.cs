using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Items
{
    /// <summary>
    /// Defines a list of equipment slot types in the equipment system database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Items.EquipmentSlot}" />
    public class EquipmentSlotDatabase : ObservableDatabaseSet<EquipmentSlot>
    {
    }
}

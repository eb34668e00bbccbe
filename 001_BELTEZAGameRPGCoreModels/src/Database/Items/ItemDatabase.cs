using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Items
{
    /// <summary>
    /// Defines a list of items in the item system database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Items.Item}" />
    public class ItemDatabase : ObservableDatabaseSet<Item>
    {
    }
}

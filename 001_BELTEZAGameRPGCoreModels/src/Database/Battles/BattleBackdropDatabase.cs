using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Battles
{
    /// <summary>
    /// Defines a list of scene backdrops used as battle backdrops in the
    /// battle system database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Battles.BattleBackdrop}" />
    public class BattleBackdropDatabase : ObservableDatabaseSet<BattleBackdrop>
    {
    }
}

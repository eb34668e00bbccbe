using BELTEZA.Game.Shared.Models.Database;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Database.Battles
{
    /// <summary>
    /// Defines a list of battle poses in the battle system database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.Shared.Models.Natives.CharacterModelAnimation}" />
    public class BattlePoseDatabase : ObservableDatabaseSet<CharacterModelAnimation>
    {
    }
}

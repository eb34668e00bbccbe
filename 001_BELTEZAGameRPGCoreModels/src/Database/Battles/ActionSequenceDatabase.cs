using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Battles
{
    /// <summary>
    /// Defines a list of basic properties for use in battle action sequences
    /// in the battle system database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Battles.ActionSequence}" />
    public class ActionSequenceDatabase : ObservableDatabaseSet<ActionSequence>
    {
    }
}

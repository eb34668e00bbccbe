using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Models.Database.Characters
{
    /// <summary>
    /// Defines a list of characters in the characters configuration database.
    /// </summary>
    /// <seealso cref="ObservableDatabaseSet{BELTEZA.Game.RPGCore.Models.Characters.Character}" />
    public class CharacterDatabase : ObservableDatabaseSet<Character>
    {
    }
}

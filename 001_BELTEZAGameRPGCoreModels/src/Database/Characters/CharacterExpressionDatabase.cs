using BELTEZA.Game.Shared.Models.Database;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Database.Characters
{
    /// <summary>
    /// Defines a list of expressions in the characters configuration database.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Database.ObservableDatabaseSet{BELTEZA.Game.Shared.Models.Natives.CharacterModelAnimation}" />
    public class CharacterExpressionDatabase : ObservableDatabaseSet<CharacterModelAnimation>
    {
    }
}

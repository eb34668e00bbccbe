/*
 * Observable collection of GlobalScript entries.
 */
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.Database.Configuration
{
    public class ScriptDatabase : ObservableDatabaseSet<GlobalScript>
    {
    }
}

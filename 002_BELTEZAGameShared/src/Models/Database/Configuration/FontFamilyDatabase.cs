/*
 * Observable collection of FontFamily entries.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Database.Configuration
{
    public class FontFamilyDatabase : ObservableDatabaseSet<FontFamily>
    {
    }
}

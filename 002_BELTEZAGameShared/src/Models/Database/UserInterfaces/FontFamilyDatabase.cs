/*
 * Names an observable set of font families, adding nothing to ObservableDatabaseSet.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Database.UserInterfaces;

public class FontFamilyDatabase : ObservableDatabaseSet<FontFamily>
{
}

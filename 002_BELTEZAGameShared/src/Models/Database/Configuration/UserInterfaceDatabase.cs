/*
 * Observable collection of UserInterface entries.
 */
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.Shared.Models.Database.Configuration
{
    public class UserInterfaceDatabase : ObservableDatabaseSet<UserInterface>
    {
    }
}

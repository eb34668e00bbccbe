/*
 * Observable collection of Animation entries.
 */
using BELTEZA.Game.Shared.Models.Animations;

namespace BELTEZA.Game.Shared.Models.Database.Configuration
{
    public class AnimationDatabase : ObservableDatabaseSet<Animation>
    {
    }
}

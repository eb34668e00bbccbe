/*
 * Registers an observable database set whose items are Animation models.
 */
using BELTEZA.Game.Shared.Models.Animations;

namespace BELTEZA.Game.Shared.Models.Database.Animations;
public class AnimationDatabase : ObservableDatabaseSet<Animation>
{
    public AnimationDatabase() : base()
    {

    }
}

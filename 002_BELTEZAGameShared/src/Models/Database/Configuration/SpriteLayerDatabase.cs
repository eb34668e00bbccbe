/*
 * Observable collection of SpriteLayer entries.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Database.Configuration
{
    public class SpriteLayerDatabase : ObservableDatabaseSet<SpriteLayer>
    {
    }
}

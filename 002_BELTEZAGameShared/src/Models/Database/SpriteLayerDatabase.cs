/*
 * Names an observable set of sprite layers, adding nothing to ObservableDatabaseSet.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Database;

public class SpriteLayerDatabase : ObservableDatabaseSet<SpriteLayer>
{
}

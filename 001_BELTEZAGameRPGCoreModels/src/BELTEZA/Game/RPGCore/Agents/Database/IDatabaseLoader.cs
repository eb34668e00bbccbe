/*
 * Exposes a settable data reference that a database loader works from.
 */
using BELTEZA.Game.Shared.Agents.Storage;
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.RPGCore.Agents.Database
{
    public interface IDatabaseLoader : ICoreInterface
    {
        IDataReference DatabaseReference { get; set; }
    }
}

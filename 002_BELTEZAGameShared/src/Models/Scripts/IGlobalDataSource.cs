/*
 * Exposes read-only switch and variable arrays; in ILocalDataSource the same arrays are settable.
 */
namespace BELTEZA.Game.Shared.Models.Scripts
{
    public interface IGlobalDataSource
    {
        bool[] Switches { get; }
        Variable[] Variables { get; }
    }
}

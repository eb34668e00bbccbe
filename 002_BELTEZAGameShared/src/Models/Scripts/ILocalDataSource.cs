/*
 * Exposes settable bool switch and Variable arrays, which IUserInterface inherits.
 */
namespace BELTEZA.Game.Shared.Models.Scripts
{
    public interface ILocalDataSource
    {
        bool[] Switches { get; set; }
        Variable[] Variables { get; set; }
    }
}

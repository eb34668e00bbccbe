/*
 * Gives a command a settable Context of type object.
 */
namespace BELTEZA.Game.Shared.Models.Scripts.Commands
{
    public interface IContextualCommand
    {
        object Context { get; set; }
    }
}

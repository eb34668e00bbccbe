using BELTEZA.Game.Shared.Models.Transitions;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Transitions
{
    /// <summary>
    /// A transition played when a user interface enters or leaves the screen.
    /// </summary>
    public interface IUserInterfaceTransition : ITransition
    {
    }
}

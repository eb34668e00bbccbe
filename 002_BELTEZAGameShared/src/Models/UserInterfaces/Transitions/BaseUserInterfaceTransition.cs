using BELTEZA.Game.Shared.Models.Transitions;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Transitions
{
    /// <summary>
    /// Defines the base class for all user interface transition effects.
    /// </summary>
    public abstract class BaseUserInterfaceTransition : BaseTransition, IUserInterfaceTransition
    {
    }
}

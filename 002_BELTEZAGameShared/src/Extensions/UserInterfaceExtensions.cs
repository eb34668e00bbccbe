using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;

namespace BELTEZA.Game.Shared.Extensions
{
    public static class UserInterfaceExtensions
    {
        /// <summary>
        /// Returns null for a null definition and for any interface type that is neither an overlay
        /// nor a menu, so callers must handle a null instance.
        /// </summary>
        public static IUserInterface GenerateInstance(this UserInterface userInterface)
        {
            if (userInterface == null)
            {
                return null;
            }

            IUserInterface result = null;

            if (userInterface.UserInterfaceType is OverlayType overlayType)
            {
                // The pattern match guarantees overlayType is non-null here; the instance gets
                // the objects of the type's context provider, or no context without one.
                result = Agents.GameAgent.Composer.CreateNew<IOverlayInstance>();
                result.Load(userInterface, overlayType?.Context?.GetUnfilteredContext());
            }
            else if (userInterface.UserInterfaceType is MenuType menuType)
            {
                result = Agents.GameAgent.Composer.CreateNew<IMenuInstance>();
                result.Load(userInterface, menuType?.Context?.GetUnfilteredContext());
            }

            return result;
        }
    }
}

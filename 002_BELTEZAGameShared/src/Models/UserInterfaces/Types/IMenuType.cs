/*
 * Exposes three read-only flags: cancelable, gameplay paused and scene rendered.
 */
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    public interface IMenuType
    {
        bool IsCancelable { get; }
        bool IsGameplayPaused { get; }
        bool IsSceneRendered { get; }
    }
}

using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// Overlay interface, loaded from a user interface whose type is an overlay.
    /// </summary>
    public interface IOverlayInstance : IUserInterface, ILocalDataSource, IUniqueID, IDisposable, ICoreInterface
    {
    }
}

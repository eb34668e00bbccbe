/*
 * Combines a user interface with local data, focus handling and disposal. It adds a settable
 * context object, a parameter array, and read-only cancel and scene-rendering flags.
 */
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    public interface IMenuInstance : IUserInterface, ILocalDataSource, IUniqueID, IDisposable, IFocusable, ICoreInterface
    {
        #region Instance Properties
        object Context { get; set; }
        bool IsCancelable { get; }
        bool IsSceneRenderingIgnored { get; }
        object[] Parameters { get; set; }
        #endregion
    }
}

using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.UserInterfaces;

using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Agents
{
    /// <summary>
    /// Manages game menus within memory and resource allocation at run-time.
    /// </summary>
    public interface IUserInterfaceController : ICoreInterface
    {
        #region Properties

        /// <summary>
        /// <para>Gets whether input should be handled for gameplay.</para>
        /// </summary>
        bool IsBlockingInput { get; }

        /// <summary>
        /// <para>Gets whether gameplay should be updated beyond current moment.</para>
        /// </summary>
        bool IsGameplayPaused { get; }

        /// <summary>
        /// <para>Gets whether scene should be rendered beyond current moment.</para>
        /// </summary>
        bool IsSceneRenderingIgnored { get; }

        /// <summary>
        /// <para>Gets list of registered user interfaces.</para>
        /// </summary>
        IReadOnlyList<IUserInterface> RegisteredUserInterfaces { get; }

        /// <summary>
        /// <para>Gets list of static user pictures.</para>
        /// </summary>
        IReadOnlyDictionary<int, UserPicture> StaticUserPictures { get; }

        /// <summary>
        /// <para>Gets list of user pictures.</para>
        /// </summary>
        IReadOnlyDictionary<int, UserPicture> UserPictures { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Clears controller.</para>
        /// </summary>
        void Clear();

        /// <summary>
        /// <para>User Interface Controller calls UIs in last in -> first out.</para>
        /// <para>Any UI that walks are called are called in order on screen.</para>
        /// <para>Walking UI are instantly rendered.</para>
        /// <para>UIs cannot be unregistered this frame if another was registered.</para>
        /// </summary>
        void Render();

        /// <summary>
        /// <para>Registers a user interface.</para>
        /// </summary>
        /// <param name="userInterface">New user interface to be called during game loop.</param>
        void Register(IUserInterface userInterface);

        /// <summary>
        /// <para>Registers a user picture.</para>
        /// </summary>
        /// <param name="key">Picture identifier.</param>
        /// <param name="userPicture">User picture.</param>
        void RegisterUserPicture(int key, UserPicture userPicture);

        /// <summary>
        /// <para>Scans for user pictures in UI pictures file.</para>
        /// </summary>
        void ScanForUserPictures();

        /// <summary>
        /// <para>Unregisters a user interface.</para>
        /// <para>Any UI that walks are unloaded in next frame.</para>
        /// </summary>
        /// <param name="userInterface">User interface to be removed from game loop.</param>
        /// <param name="completionAction">Action to be called following render pass to dispose of resources</param>
        void Unregister(IUserInterface userInterface, Action completionAction = null);

        /// <summary>
        /// <para>Un-registers a user picture.</para>
        /// </summary>
        /// <param name="key">Picture identifier.</param>
        void UnregisterUserPicture(int key);

        /// <summary>
        /// <para>Updates all user interfaces.</para>
        /// </summary>
        /// <param name="interval">Elapsed time per update pass.</param>
        /// <param name="total">Total elapsed time.</param>
        void Update(TimeSpan interval, TimeSpan total);

        #endregion Methods
    }
}

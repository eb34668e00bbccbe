/*
 * Defines a user interface built around one composite control. It has enter, exit and current
 * transitions, scripts for loading and unloading, and flags for blocking input and pausing
 * gameplay. It also exposes local switch and variable data.
 */
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces.Transitions;
using System;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    public interface IUserInterface : ILocalDataSource, IUniqueID, IDisposable
    {
        #region Instance Properties
        ICompositeControl Control { get; }
        IUserInterfaceTransition EnterTransition { get; }
        IUserInterfaceTransition ExitTransition { get; }
        bool IsBlockingInput { get; }
        bool IsGameplayPaused { get; }
        Scripts.Script LoadedScript { get; }
        IUserInterfaceTransition TransitionEffect { get; set; }
        Scripts.Script UnloadedScript { get; }
        UserInterfaceScriptHandler UserInterfaceScriptHandler { get; }
        #endregion

        #region Instance Methods
        IControl FindControl(Guid uniqueID);
        /// <summary>
        /// The context argument defaults to null; SetLinkedContext takes an object context through
        /// a separate call.
        /// </summary>
        void Load(UserInterface userInterface, object context = null);
        void Refresh();
        void Render();
        void SetLinkedContext(object context);
        void Update(TimeSpan interval, TimeSpan total);
        /// <summary>
        /// Takes the same interval and total pair as Update, so interaction handling runs as a
        /// separate per-frame call from the general update.
        /// </summary>
        void UpdateInteractions(TimeSpan interval, TimeSpan total);
        #endregion
    }
}

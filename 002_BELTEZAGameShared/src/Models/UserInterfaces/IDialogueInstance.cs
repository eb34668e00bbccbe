/*
 * Defines a dialogue as a user interface with its own local data, a unique ID and disposal. It is
 * driven by a MessageCommand that Load receives and that the Command property also exposes for
 * setting.
 */
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Message;
using System;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    public interface IDialogueInstance : IUserInterface, ILocalDataSource, IUniqueID, IDisposable, ICoreInterface
    {
        #region Instance Properties
        MessageCommand Command { get; set; }
        bool IsFinished { get; }
        #endregion

        #region Instance Methods
        void Load(MessageCommand command);
        #endregion
    }
}

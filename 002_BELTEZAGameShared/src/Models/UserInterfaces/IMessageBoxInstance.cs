/*
 * Defines a message box as a user interface with local data. It holds a MessageCommand, separate
 * header and message span lists, a box type and a finished flag, plus a DisplayAll method.
 */
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Message;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    public interface IMessageBoxInstance : IUserInterface, ILocalDataSource, IUniqueID, IDisposable, ICoreInterface
    {
        #region Instance Properties
        MessageCommand Command { get; set; }
        IReadOnlyList<IMessageSpan> HeaderSpans { get; set; }
        bool IsFinished { get; }
        MessageBoxType MessageBoxType { get; set; }
        IReadOnlyList<IMessageSpan> MessageSpans { get; set; }
        #endregion

        #region Instance Methods
        void DisplayAll();
        /// <summary>
        /// Besides the current command, Load receives the prior and next message commands and the
        /// header and body strings; the portrait model defaults to null, so callers may omit it.
        /// </summary>
        void Load(MessageCommand command, MessageCommand priorMessageCommand, MessageCommand nextMessageCommand,  
            string header, string body, CharacterModel portraitModel = null);
        #endregion
    }
}

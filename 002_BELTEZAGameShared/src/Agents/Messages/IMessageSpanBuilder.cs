using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;

using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Agents.Messages
{
    /// <summary>
    /// Enables/provides formatting of message strings.
    /// </summary>
    public interface IMessageSpanBuilder : ICoreInterface
    {
        #region Properties

        /// <summary>
        /// <para>Gets message properties that supports styling.</para>
        /// </summary>
        IDictionary<string, Action<IMessageSpan, string>> Formatters { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Generates a list of color map string spans.</para>
        /// </summary>
        /// <param name="localDataSource">Resources available regarding current instance of local data source at access-time.</param>
        /// <param name="font">Font definition for message.</param>
        /// <param name="region">Rectangle area for message text to wrap in.</param>
        /// <param name="wordWrap">Whether words should wrap around.</param>
        /// <param name="characterSound">Character sound individual character sprite sound to play when reading message out.</param>
        /// <param name="characterDelay">Amount of time to wait before rendering next character.</param>
        /// <param name="text">Message to decipher lines</param>
        /// <returns>List of Message Spans.</returns>
        List<IMessageSpan> GenerateMessageSpans(ILocalDataSource localDataSource, Font font, Rectangle2D region, bool wordWrap, Sound characterSound, TimeSpan characterDelay, string text);

        /// <summary>
        /// <para>Measures rendered message span in terms of width, height, and its top-left position recognized within its drawing space.</para>
        /// </summary>
        /// <param name="messageSpans">Spans of message to measure taking into account string length and other style directives.</param>
        /// <returns>Rectangle X and Y properties reflect offset of drawing area from recognized position. For example, a negative X and/or Y value indicate that message was rendered out of drawing bounds and needs to be pushed in a particular direction to avoid clipping.</returns>
        Rectangle2D MeasureMessageSpans(List<IMessageSpan> messageSpans);

        #endregion Methods
    }
}

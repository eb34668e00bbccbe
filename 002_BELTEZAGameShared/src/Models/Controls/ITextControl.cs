using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides a visual text representation with optional color map mini-codes.
    /// </summary>
    public interface ITextControl : IControl, IContextualControl, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// <para>Gets or sets character font delay.</para>
        /// </summary>
        TimeSpan CharacterDelay { get; set; }

        /// <summary>
        /// <para>Gets or sets the character sprite sound.</para>
        /// </summary>
        Sound CharacterSound { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        Font Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        Alignment? HorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        Alignment? VerticalAlignment { get; set; }

        /// <summary>
        /// Gets or sets whether text wraps around.
        /// </summary>
        bool WordWrap { get; set; }
        #endregion Properties
    }
}

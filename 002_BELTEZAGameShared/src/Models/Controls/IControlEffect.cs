using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;

using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides optional decorations to control being rendered.
    /// </summary>
    public interface IControlEffect : ICoreInterface
    {
        #region Properties
        /// <summary>
        /// Gets or sets the color mask.
        /// </summary>
        Color ColorMask { get; set; }

        /// <summary>
        /// Gets or sets whether control effect is active
        /// </summary>
        Func<bool> IsActive { get; set; }

        /// <summary>
        /// Gets or sets whether control effect is visible
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets the opacity.
        /// </summary>
        float Opacity { get; set; }
        #endregion Properties
    }
}

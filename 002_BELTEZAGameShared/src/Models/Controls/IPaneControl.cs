using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides a background, skin, border, frame and related utilities to a wider skin.
    /// </summary>
    public interface IPaneControl : IControl, IContextualControl, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// <para>Gets or sets the background image.</para>
        /// </summary>
        TextureResource BackgroundImage { get; }

        /// <summary>
        /// Gets or sets the skin strategy for background image.
        /// </summary>
        SkinStrategy BackgroundImageStrategy { get; set; }

        /// <summary>
        /// Gets or sets the color mask.
        /// </summary>
        Color ColorMask { get; set; }

        /// <summary>
        /// Gets or sets the hue shift.
        /// </summary>
        float HueShift { get; set; }
        #endregion Properties
    }
}

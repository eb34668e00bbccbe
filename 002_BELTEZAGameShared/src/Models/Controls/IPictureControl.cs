using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides a representation and access to the specified image.
    /// </summary>
    public interface IPictureControl : IControl, IContextualControl, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// Gets or sets the color mask.
        /// </summary>
        Color ColorMask { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        Alignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the hue shift.
        /// </summary>
        float HueShift { get; set; }

        /// <summary>
        /// <para>Gets or sets an optional icon identifier to be used within union sprite sheet.</para>
        /// </summary>
        int? Icon { get; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        TextureResource Image { get; }

        /// <summary>
        /// Gets or sets whether image stretches to horizontal and vertical dimensions.
        /// </summary>
        bool StretchToDimensions { get; set; }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        Alignment VerticalAlignment { get; set; }
        #endregion Properties
    }
}

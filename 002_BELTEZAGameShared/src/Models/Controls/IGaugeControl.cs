using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides a gauge style meter that represents the value(s) indicated by variables, based on available horizontal and/or vertical rendering space.
    /// </summary>
    public interface IGaugeControl : IControl, IContextualControl, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// <para>Gets or sets how the gauge should be aligned, horizontally, vertically, or any combination thereof.</para>
        /// </summary>
        Alignment Anchor { get; set; }

        /// <summary>
        /// Gets or sets the color mask.
        /// </summary>
        Color ColorMask { get; set; }

        /// <summary>
        /// <para>Gets or sets the end cap image.</para>
        /// </summary>
        TextureResource EndImage { get; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        CharacterModel EndSprite { get; set; }

        /// <summary>
        /// <para>Gets or sets the fill image.</para>
        /// </summary>
        TextureResource FillImage { get; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        CharacterModel FillSprite { get; set; }

        /// <summary>
        /// Gets or sets whether fill image should be repeatedly stacked, or percentage based.
        /// </summary>
        FillStrategy FillStrategy { get; set; }

        /// <summary>
        /// Gets or sets whether maximum and minimum values should maintain their dimensional and edge properties.
        /// </summary>
        bool MaintainLimits { get; set; }

        /// <summary>
        /// Gets or sets maximum value reference.
        /// </summary>
        string MaximumValue { get; set; }

        /// <summary>
        /// Gets or sets minimum value reference.
        /// </summary>
        string MinimumValue { get; set; }

        /// <summary>
        /// Gets or sets the orientation of gauge.
        /// </summary>
        Orientation Orientation { get; set; }

        /// <summary>
        /// <para>Gets or sets the start cap image.</para>
        /// </summary>
        TextureResource StartImage { get; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        CharacterModel StartSprite { get; set; }

        #endregion Properties
    }
}

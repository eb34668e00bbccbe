namespace BELTEZA.Game.Shared.Models.Controls
{
    using BELTEZA.Game.Shared.Models.Natives;
    using System;

    /// <summary>
    /// Provides an instance of <see cref="IControlEffect"/> that can alter the content of a control based on time detiermined by <see cref="ICoreInterface.UpdateInteractions(TimeSpan, TimeSpan)"/> and <see cref="IUserInterface.Time"/>.
    /// </summary>
    public class ControlEffect : IControlEffect
    {
        #region IControlEffect
        /// <summary>
        /// Gets or sets the additive color (AKA <see cref="Color.Additive"/>) applied to render calls when the color mask is applicable (see <see cref="IsActive"/>. 
        /// </summary>
        public Color ColorMask
        {
            // Applied only while IsActive reports true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a reference to an operation that effects <see cref="ColorMask"/> and <see cref="IsVisible"/> when called and the operation validates <see cref="IUserInterface.Time"/>.
        /// </summary>
        public Func<bool> IsActive
        {
            // Left null, no time check is made; the delegate decides when the mask and visibility
            // take effect.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to render visible content.
        /// </summary>
        public bool IsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the opacity level to apply to the content of the effected control (0 = Fully Transparent; 1 = Fully Opaque).
        /// </summary>
        public float Opacity
        {
            // Expected range is 0 to 1 as described above.
            get;
            set;
        }
        #endregion

        #region ICoreInterface
        /// <summary>
        /// <inheritdoc cref="ICoreInterface.IsSealed"/>
        /// </summary>
        public bool IsSealed => false;
        #endregion
    }
}

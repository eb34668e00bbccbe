using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.UserInterfaces;

using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Slider control whose current value, step and limits may each be a literal or a variable
    /// reference, so they resolve when read.
    /// </summary>
    public interface ISliderControl : IControl, IFocusableControl, ICoreInterface
    {
        #region Properties

        /// <summary>
        /// When true, the cursor keeps animating while the slider is not focused.
        /// </summary>
        bool AnimateWhenUnfocused { get; set; }

        /// <summary>
        /// Step size applied to CurrentValue on each input; it may be a literal or a variable.
        /// </summary>
        VariableOrValue Change { get; set; }

        /// <summary>
        /// Gets or sets the color mask.
        /// </summary>
        Color ColorMask { get; set; }

        /// <summary>
        /// Value the slider edits. It can point at a variable, so moving the slider may write to
        /// game state.
        /// </summary>
        VariableOrValue CurrentValue { get; set; }

        /// <summary>
        /// Gets or sets the cursor image.
        /// </summary>
        TextureResource CursorImage { get; }

        /// <summary>
        /// <para>Gets or sets the confirmation sound effect.</para>
        /// <para>Invoked when user pulls on item slider.</para>
        /// <para>Defaults to Cursor Confirm.</para>
        /// </summary>
        Sound CursorConfirmSoundEffect { get; set; }

        /// <summary>
        /// <para>Gets or sets the movement sound effect.</para>
        /// <para>Defaults to Cursor Move.</para>
        /// </summary>
        Sound CursorMovementSoundEffect { get; set; }

        /// <summary>
        /// Gets or sets the tip offset.
        /// </summary>
        Point2D CursorOffset { get; set; }

        /// <summary>
        /// Gets or sets the cursor sprite.
        /// </summary>
        CharacterModel CursorSprite { get; set; }

        /// <summary>
        /// Gets or sets execution callback.
        /// </summary>
        Action<IUserInterface> ExecuteCallback { get; set; }

        /// <summary>
        /// Gets or sets the fill image.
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
        /// When true, the cursor is not drawn while the slider lacks focus.
        /// </summary>
        bool HideCursorWhenUnfocused { get; set; }

        /// <summary>
        /// Gets or sets whether input direction should be inverted.
        /// </summary>
        bool IsDirectionInverted { get; set; }

        /// <summary>
        /// Upper bound for CurrentValue, paired with MinimumValue; either may be a variable.
        /// </summary>
        VariableOrValue MaximumValue { get; set; }

        /// <summary>
        /// Gets or sets minimum value reference.
        /// </summary>
        VariableOrValue MinimumValue { get; set; }

        /// <summary>
        /// Gets or sets the orientation of gauge.
        /// </summary>
        Orientation Orientation { get; set; }

        /// <summary>
        /// <para>Gets or sets changed callback.</para>
        /// </summary>
        Action<IUserInterface> ValueChangedCallback { get; set; }

        /// <summary>
        /// When true, the stock cursor sounds are played in place of the custom confirm and
        /// movement effects.
        /// </summary>
        bool UseDefaultCursorSounds { get; set; }

        /// <summary>
        /// Lets the value take fractional steps; used together with UseIntegers to choose numeric
        /// handling.
        /// </summary>
        bool UseFloatingPoints { get; set; }

        /// <summary>
        /// Keeps the value to whole numbers, for example stepping 3 to 4 to 5.
        /// </summary>
        bool UseIntegers { get; set; }

        #endregion Properties
    }
}

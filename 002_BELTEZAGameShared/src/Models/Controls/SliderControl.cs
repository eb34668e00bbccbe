/*
 * Draws a gauge and a cursor whose positions follow a numeric variable between a minimum and a
 * maximum, and moves that variable with directional input. Setting CurrentValue, MinimumValue,
 * MaximumValue or UseFloatingPoints rebuilds three reader delegates in OnValueCallbackChanged.
 * Outside design mode, Render draws nothing until all three readers exist; then the horizontal or
 * vertical path turns the values into a fraction that sizes the fill and places the cursor.
 * UpdateInteractions handles confirm first; otherwise ResolveMovement steps, clamps and writes the
 * variable and registers a cooldown, after which a sound plays and the matching callback receives
 * Container.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Represents a slider control that increments or decrements a variable's value.
    /// </summary>
    public class SliderControl : Control, ISliderControl
    {
        public TextureResource CursorImage { get; } = new TextureResource();

        public TextureResource FillImage { get; } = new TextureResource();

        /// <summary>
        /// Reader for the current value, rebuilt by OnValueCallbackChanged and null while
        /// CurrentValue is null, which stops Render from drawing outside design mode. The maximum
        /// and minimum readers below follow the same rule with their own properties.
        /// </summary>
        private Func<float> CurrentCallback { get; set; } = null;

        private Func<float> MaximumCallback { get; set; } = null;

        private Func<float> MinimumCallback { get; set; } = null;

        /// <summary>
        /// Variable resolved from CurrentValue when the readers are rebuilt; ResolveMovement reads
        /// and writes it directly rather than resolving CurrentValue again on each press.
        /// </summary>
        private Variable CurrentVariable { get; set; }

        /// <summary>
        /// Playable resources built from CursorConfirmSoundEffect and CursorMovementSoundEffect;
        /// UpdateInteractions uses them only when UseDefaultCursorSounds is false.
        /// </summary>
        private SoundEffectResource CursorConfirmSoundEffectResource { get; set; }

        private SoundEffectResource CursorMovementSoundEffectResource { get; set; }

        /// <summary>
        /// Animation state generated from the sprites; Update advances it and the render methods
        /// draw its current frame.
        /// </summary>
        private SpritePattern CursorPattern { get; set; }

        private SpritePattern FillPattern { get; set; }

        private bool animateWhenUnfocused;
        /// <summary>
        /// Determines whether the sprites of this instance update when the control is not focused.
        /// </summary>
        public bool AnimateWhenUnfocused
        {
            get => animateWhenUnfocused;
            set => UpdateProperty(ref animateWhenUnfocused, value);
        }

        private BELTEZA.Game.Shared.Models.Natives.VariableOrValue change;
        /// <summary>
        /// Gets or sets the value by which the current value increases or decreases.
        /// </summary>
        public VariableOrValue Change
        {
            get => change;
            // Step size for one press, evaluated again on every press in ResolveMovement, so a
            // variable-backed step can change between presses. Both directions use the same step
            // with only its sign flipped.
            set => UpdateProperty(ref change, value);
        }

        private BELTEZA.Game.Shared.Models.Natives.Color colorMask;
        /// <summary>
        /// Gets or sets a mask color that is applied to the texture during rendering.
        /// </summary>
        public Color ColorMask
        {
            get => colorMask;
            set => UpdateProperty(ref colorMask, value);
        }

        private bool useDefaultCursorSounds = true;
        /// <summary>
        /// Determines whether to use the default cursor sounds.
        /// </summary>
        public bool UseDefaultCursorSounds
        {
            get => useDefaultCursorSounds;
            set => UpdateProperty(ref useDefaultCursorSounds, value);
        }

        private BELTEZA.Game.Shared.Models.Natives.Sound cursorConfirmSoundEffect;
        /// <summary>
        /// Gets or sets the sound effect played when the cursor confirms the control's selection.
        /// </summary>
        public Sound CursorConfirmSoundEffect
        {
            get => cursorConfirmSoundEffect;
            set
            {
                // The old resource is disposed and replaced only when UpdateProperty reports a
                // change, so assigning the same sound again keeps the existing resource.
                if (UpdateProperty(ref cursorConfirmSoundEffect, value))
                {
                    CursorConfirmSoundEffectResource?.Dispose();
                    CursorConfirmSoundEffectResource = new SoundEffectResource(CursorConfirmSoundEffect);
                }
            }
        }

        private BELTEZA.Game.Shared.Models.Natives.Sound cursorMovementSoundEffect;
        /// <summary>
        /// Gets or sets the sound effect played when the cursor moves.
        /// </summary>
        public Sound CursorMovementSoundEffect
        {
            get => cursorMovementSoundEffect;
            set
            {
                // Same replace-and-dispose rule as the confirm sound.
                if (UpdateProperty(ref cursorMovementSoundEffect, value))
                {
                    CursorMovementSoundEffectResource?.Dispose();
                    CursorMovementSoundEffectResource = new SoundEffectResource(CursorMovementSoundEffect);
                }
            }
        }

        private BELTEZA.Game.Shared.Models.Natives.Point2D cursorOffset;
        /// <summary>
        /// Gets or sets the offset of the cursor.
        /// </summary>
        public Point2D CursorOffset
        {
            get => cursorOffset;
            set => UpdateProperty(ref cursorOffset, value);
        }

        private BELTEZA.Game.Shared.Models.Natives.CharacterModel cursorSprite;
        /// <summary>
        /// Gets or sets the resource that contains the texture of cursor.
        /// </summary>
        public CharacterModel CursorSprite
        {
            get => cursorSprite;
            set
            {
                // Texture source and pattern are refreshed together; a null sprite clears both,
                // and RenderCursor then draws nothing because the pattern is null.
                if (UpdateProperty(ref cursorSprite, value))
                {
                    CursorImage.Source = CursorSprite?.Name;
                    CursorPattern = CursorSprite?.GenerateSpritePattern();
                }
            }
        }

        private BELTEZA.Game.Shared.Models.Natives.VariableOrValue currentValue;
        /// <summary>
        /// The current value of the slider.
        /// </summary>
        public VariableOrValue CurrentValue
        {
            get => currentValue;
            set
            {
                // A new bound value re-resolves CurrentVariable against the container's and the
                // global variables.
                if (UpdateProperty(ref currentValue, value))
                {
                    OnValueCallbackChanged();
                };
            }
        }

        /// <summary>
        /// Invoked with Container when confirm input arrives during UpdateInteractions.
        /// </summary>
        public Action<IUserInterface> ExecuteCallback { get; set; }

        private BELTEZA.Game.Shared.Models.Natives.CharacterModel fillSprite;
        /// <summary>
        /// Gets or sets the resource that contains the texture of the fill gauge.
        /// </summary>
        public CharacterModel FillSprite
        {
            get => fillSprite;
            set
            {
                // Same pairing as CursorSprite; the fill renderers draw only once FillImage has a
                // loaded value.
                if (UpdateProperty(ref fillSprite, value))
                {
                    FillImage.Source = FillSprite?.Name;
                    FillPattern = FillSprite?.GenerateSpritePattern();
                }
            }
        }

        private FillStrategy fillStrategy;
        /// <summary>
        /// The strategy in which to fill the gauge's sprite.
        /// </summary>
        public FillStrategy FillStrategy
        {
            get => fillStrategy;
            set => UpdateProperty(ref fillStrategy, value);
        }

        public Action<IUserInterface> FocusCallback { get; set; }

        private bool hideCursorWhenUnfocused;
        /// <summary>
        /// Determines whether to hide the cursor when this instance is not focused.
        /// </summary>
        public bool HideCursorWhenUnfocused
        {
            get => hideCursorWhenUnfocused;
            set => UpdateProperty(ref hideCursorWhenUnfocused, value);
        }

        private bool isDirectionInverted;
        /// <summary>
        /// Determines whether the maximum then decreases, and the minimum then increases.
        /// </summary>
        public bool IsDirectionInverted
        {
            get => isDirectionInverted;
            set => UpdateProperty(ref isDirectionInverted, value);
        }

        private bool isFocused;
        /// <summary>
        /// Gets or sets a value indicating whether the current control has input focus.
        /// </summary>
        public bool IsFocused
        {
            get => isFocused;
            set
            {
                if (UpdateProperty(ref isFocused, value))
                {
                    // Only the change to focused acts: the last entry in RegisteredUserInterfaces
                    // receives SelectedContext as its linked context. The count check keeps the
                    // [^1] index from throwing when no interface is registered, and losing focus
                    // does nothing here.
                    if (IsFocused)
                    {
                        if (GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces.Count > 0)
                            GameAgent.SceneEngine.Current.UserInterfaceController.RegisteredUserInterfaces[^1].SetLinkedContext(SelectedContext);
                    }
                }
            }
        }

        private BELTEZA.Game.Shared.Models.Natives.VariableOrValue maximumValue;
        /// <summary>
        /// The maximum value the slider can be.
        /// </summary>
        public VariableOrValue MaximumValue
        {
            get => maximumValue;
            set
            {
                // The rebuilt readers evaluate the bound lazily, so a new bound expression takes
                // effect on the next render.
                if (UpdateProperty(ref maximumValue, value))
                    OnValueCallbackChanged();
            }
        }

        private BELTEZA.Game.Shared.Models.Natives.VariableOrValue minimumValue;
        /// <summary>
        /// The minimum value the slider can be.
        /// </summary>
        public VariableOrValue MinimumValue
        {
            get => minimumValue;
            set
            {
                if (UpdateProperty(ref minimumValue, value))
                {
                    OnValueCallbackChanged();
                };
            }
        }

        private Orientation orientation;
        /// <summary>
        /// Gets or sets the orientation of the cursor.
        /// </summary>
        public Orientation Orientation
        {
            get => orientation;
            set => UpdateProperty(ref orientation, value);
        }

        /// <summary>
        /// The context linked to the user interface when the control receives focus.
        /// </summary>
        public object SelectedContext => 0;

        public Action<IUserInterface> UnfocusCallback { get; set; }

        private bool useFloatingPoints = false;
        /// <summary>
        /// Determines whether to use floating numbers instead of integers.
        /// </summary>
        public bool UseFloatingPoints
        {
            get => useFloatingPoints;
            set
            {
                // UseIntegers is passed to UpdateProperty because it exposes the same field
                // inverted. A change rebuilds the readers so that values are read as floats or as
                // integers.
                if (UpdateProperty(ref useFloatingPoints, value, nameof(UseIntegers)))
                {
                    OnValueCallbackChanged();
                };
            }
        }

        /// <summary>
        /// Inverse of UseFloatingPoints; setting it goes through that setter, so the readers are
        /// rebuilt as well.
        /// </summary>
        public bool UseIntegers { get => !useFloatingPoints; set => UseFloatingPoints = !value; }

        public Action<IUserInterface> ValueChangedCallback { get; set; }

        /// <summary>
        /// Disposes the resources linked to this instance.
        /// </summary>
        public override void Dispose()
        {
            // Releases both sound resources and both textures after the base cleanup.
            base.Dispose();
            CursorConfirmSoundEffectResource?.Dispose();
            CursorImage?.Dispose();
            CursorMovementSoundEffectResource?.Dispose();
            FillImage?.Dispose();
        }

        /// <summary>
        /// Updates the animation in this instance with the specified time difference.
        /// </summary>
        /// <param name="interval">The time which elapsed between updates.</param>
        /// <param name="total">The total time elapsed.</param>
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);
            // Animations pause while the control is unfocused unless AnimateWhenUnfocused is set;
            // base.Update runs either way.
            if (!AnimateWhenUnfocused && !IsFocused)
            {
                return;
            }

            CursorPattern?.Update(interval);
            FillPattern?.Update(interval);
        }

        /// <summary>
        /// Renders the slider.
        /// </summary>
        /// <param name="effect">An additional draw effect to render the control with.</param>
        public override void Render(IControlEffect effect = null)
        {
            if (!IsVisible)
                return;
            // Outside design mode all three readers must exist, which means CurrentValue,
            // MaximumValue and MinimumValue are all set. In design mode the render paths
            // substitute placeholder values instead.
            if (!IsInDesignMode && !(CurrentCallback != null && MaximumCallback != null && MinimumCallback != null))
                return;
            // An orientation other than Horizontal or Vertical draws nothing.
            if (Orientation == Orientation.Horizontal)
            {
                RenderHorizontalSlider();
                return;
            }

            if (Orientation == Orientation.Vertical)
            {
                RenderVerticalSlider();
                return;
            }
        }

        /// <summary>
        /// Resets the selection state of the control.
        /// </summary>
        public void ResetSelection()
        {
            return;
        }

        /// <summary>
        /// Updates the state of the control.
        /// </summary>
        /// <param name="interval">The time which elapsed between updates.</param>
        /// <param name="total">The total time elapsed.</param>
        public override void UpdateInteractions(TimeSpan interval, TimeSpan total)
        {
            if (!IsVisible)
                return;
            // Confirm takes priority; movement is checked only on calls without confirm input.
            if (GameAgent.Input.IsInputtingConfirm)
            {
                // Registers the cooldown code used for confirm; ResolveMovement registers separate
                // codes for each direction.
                GameAgent.Input.RegisterInputCooldown(-2);
                // Sound choice: the default confirm sound; otherwise the custom resource if one
                // was built; otherwise silence.
                if (UseDefaultCursorSounds)
                    GameAgent.Audio.PlayConfirm();
                else if (CursorConfirmSoundEffectResource != null)
                    GameAgent.Audio.Play(CursorConfirmSoundEffectResource);
                ExecuteCallback?.Invoke(Container);
            }
            else if (ResolveMovement())
            {
                // Reached only when ResolveMovement actually changed the value, so a press against
                // a bound plays no sound and fires no callback.
                if (UseDefaultCursorSounds)
                    GameAgent.Audio.PlayCursor();
                else if (CursorMovementSoundEffectResource != null)
                    GameAgent.Audio.Play(CursorMovementSoundEffectResource);
                ValueChangedCallback?.Invoke(Container);
            }
        }

        /// <summary>
        /// Handles the callback change of the value.
        /// </summary>
        private void OnValueCallbackChanged()
        {
            // CurrentVariable is resolved once, with whatever Container is set at this moment. The
            // bound readers instead evaluate MaximumValue and MinimumValue again on each call.
            if (CurrentValue != null)
            {
                CurrentVariable = CurrentValue.GetVariable(Container?.Variables, GameAgent.GlobalData.Variables);
                // In integer mode the reader returns AsInteger, converted to float to fit the
                // shared Func<float> type.
                if (UseFloatingPoints)
                    CurrentCallback = () => CurrentVariable.AsFloatingPoint;
                else
                    CurrentCallback = () => CurrentVariable.AsInteger;
            }
            else
            {
                CurrentVariable = null;
                CurrentCallback = null;
            }

            // The bound readers follow the same pattern: a null bound leaves its reader null, and
            // the mode chooses EvaluateFloatingPoint or EvaluateInteger.
            if (MaximumValue != null)
            {
                if (UseFloatingPoints)
                    MaximumCallback = () => MaximumValue.EvaluateFloatingPoint(Container?.Variables, GameAgent.GlobalData.Variables);
                else
                    MaximumCallback = () => MaximumValue.EvaluateInteger(Container?.Variables, GameAgent.GlobalData.Variables);
            }
            else MaximumCallback = null;

            if (MinimumValue != null)
            {
                if (UseFloatingPoints)
                    MinimumCallback = () => MinimumValue.EvaluateFloatingPoint(Container?.Variables, GameAgent.GlobalData.Variables);
                else
                    MinimumCallback = () => MinimumValue.EvaluateInteger(Container?.Variables, GameAgent.GlobalData.Variables);
            }
            else MinimumCallback = null;
        }

        /// <summary>
        /// Draws the current cursor frame centred on (x, y). For example, a 16 by 12 frame at (100,
        /// 40) is drawn into (92, 34, 16, 12), tinted by ColorMask and hue-shifted by the sprite.
        /// </summary>
        private void RenderCursor(int x, int y)
        {
            if (CursorPattern == null)
                return;
            GameAgent.Graphics.Draw(CursorImage, CursorPattern.CurrentFrame, new Rectangle2D(x - (CursorPattern.CurrentFrame.Width / 2), y - (CursorPattern.CurrentFrame.Height / 2), CursorPattern.CurrentFrame.Width, CursorPattern.CurrentFrame.Height), ColorMask, CursorSprite.HueShift);
        }

        private void RenderHorizontalFillGauge(int x, int y, float percentage, int length, IControlEffect effect = null)
        {
            if (FillImage.Value != null)
            {
                // Stretch scales the whole frame into length by the inner height. Percentage crops
                // the source frame to the filled fraction and scales that crop into the same
                // destination: a 64-pixel frame at 0.25 gives a 16-pixel crop from the frame's
                // left edge, or starting 48 pixels further right when inverted.
                switch (FillStrategy)
                {
                    case FillStrategy.Stretch:
                        GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x, y, length, Height - (Margin.Top + Margin.Bottom)), ColorMask, FillSprite.HueShift);
                        break;
                    case FillStrategy.Percentage:
                        {
                            var actualX = FillPattern.CurrentFrame.X;
                            var actualWidth = (int)(FillPattern.CurrentFrame.Width * percentage);
                            if (IsDirectionInverted)
                            {
                                actualX += FillPattern.CurrentFrame.Width - actualWidth;
                            }
                            GameAgent.Graphics.Draw(FillImage, new Rectangle2D(actualX, FillPattern.CurrentFrame.Y, actualWidth, FillPattern.CurrentFrame.Height), new Rectangle2D(x, y, length, Height - (Margin.Top + Margin.Bottom)), ColorMask, FillSprite.HueShift); break;
                        }

                    case FillStrategy.Repeat:
                        {
                            // Repeat tiles whole frames from x while a complete tile fits and
                            // leaves the remainder empty. With length 45 and a 16-pixel frame,
                            // tiles go at i = 0 and 16, covering 32 pixels; i = 32 stops because
                            // 48 exceeds 45.
                            for (int i = 0; i + FillPattern.CurrentFrame.Width <= length; i += FillPattern.CurrentFrame.Width)
                            {
                                GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x + i, y, FillPattern.CurrentFrame.Width, Height - (Margin.Top + Margin.Bottom)), ColorMask, FillSprite.HueShift);
                            }
                            break;
                        }
                }
            }
        }

        private void RenderHorizontalSlider()
        {
            // Inner width along which the fill grows and the cursor travels.
            var directionLength = Width - (Margin.Left + Margin.Right);

            // In design mode, or when a reader is missing, the range defaults to 0 to 100. The
            // current value sits at the maximum, or at the minimum when inverted, so the preview
            // shows a full gauge or an empty one, with the cursor at the right end either way.
            var minimumValue = !IsInDesignMode && MinimumCallback != null ? MinimumCallback.Invoke() : 0;
            var maximumValue = !IsInDesignMode && MaximumCallback != null ? MaximumCallback.Invoke() : 100;
            var currentValue = !IsInDesignMode && CurrentCallback != null ? CurrentCallback.Invoke() : IsDirectionInverted ? minimumValue : maximumValue;
            var totalLength = maximumValue - minimumValue;
            // Fraction of the range reached, not clamped here: minimum 0, maximum 100 and current
            // 25 give 0.25.
            var percentage = (currentValue - minimumValue) / totalLength;

            var fillX = X + Margin.Left;
            var fillY = Y + Margin.Top;
            // Worked example: Width 200 with 10-pixel left and right margins gives 180. At 0.25
            // the fill is 45 pixels wide and starts at X + 10, or at X + 10 + 135 when inverted,
            // so that it grows from the right edge.
            RenderHorizontalFillGauge(fillX + (IsDirectionInverted ? (int)((1.0f - percentage) * directionLength) : 0), fillY, percentage, (int)(percentage * directionLength));

            // The gauge is always drawn; only the cursor is skipped when unfocused and
            // HideCursorWhenUnfocused is set.
            if (HideCursorWhenUnfocused && !IsFocused)
            {
                return;
            }
            // The cursor sits at the fill's leading edge, X + 10 + 45 in the example or X + 10 +
            // 135 when inverted, and vertically at Y plus half the inner height.
            fillX = X + Margin.Left + (int)(directionLength * (IsDirectionInverted ? 1.0f - percentage : percentage));
            RenderCursor(fillX, Y + ((Height - (Margin.Top + Margin.Bottom)) / 2));
        }

        /// <summary>
        /// Vertical counterpart of the horizontal gauge. Stretch and Percentage use the inner
        /// width, with length as the height. Percentage crops the frame's height and keeps its
        /// bottom part when inverted. Repeat stacks whole frames downward while they fit.
        /// </summary>
        private void RenderVerticalFillGauge(int x, int y, float percentage, int length, IControlEffect effect = null)
        {
            if (FillImage.Value != null)
            {
                switch (FillStrategy)
                {
                    case FillStrategy.Stretch:
                        GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x, y, Width - (Margin.Left + Margin.Right), length), ColorMask, FillSprite.HueShift);
                        break;
                    case FillStrategy.Percentage:
                        {
                            var actualY = FillPattern.CurrentFrame.Y;
                            var actualHeight = (int)(FillPattern.CurrentFrame.Height * percentage);
                            if (IsDirectionInverted)
                            {
                                actualY += FillPattern.CurrentFrame.Height - actualHeight;
                            }

                            GameAgent.Graphics.Draw(FillImage, new Rectangle2D(FillPattern.CurrentFrame.X, actualY, FillPattern.CurrentFrame.Width, actualHeight), new Rectangle2D(x, y, Width - (Margin.Left + Margin.Right), length), ColorMask, FillSprite.HueShift); break;
                        }

                    case FillStrategy.Repeat:
                        {
                            for (int i = 0; i + FillPattern.CurrentFrame.Height <= length; i += FillPattern.CurrentFrame.Height)
                            {
                                GameAgent.Graphics.Draw(FillImage, FillPattern.CurrentFrame, new Rectangle2D(x, y + i, Width - (Margin.Left + Margin.Right), FillPattern.CurrentFrame.Height), ColorMask, FillSprite.HueShift);
                            }
                            break;
                        }
                }
            }
        }

        private void RenderVerticalSlider()
        {
            // Same value handling as the horizontal path, measured along the inner height. When
            // not inverted the fill grows downward from the top margin; when inverted it is
            // anchored to the bottom.
            var directionLength = Height - (Margin.Top + Margin.Bottom);

            var minimumValue = !IsInDesignMode && MinimumCallback != null ? MinimumCallback.Invoke() : 0;
            var maximumValue = !IsInDesignMode && MaximumCallback != null ? MaximumCallback.Invoke() : 100;
            var currentValue = !IsInDesignMode && CurrentCallback != null ? CurrentCallback.Invoke() : IsDirectionInverted ? minimumValue : maximumValue;
            var totalLength = maximumValue - minimumValue;
            var percentage = (currentValue - minimumValue) / totalLength;

            var fillX = X + Margin.Left;
            var fillY = Y + Margin.Top;
            RenderVerticalFillGauge(fillX, fillY + (IsDirectionInverted ? (int)((1.0f - percentage) * directionLength) : 0), percentage, (int)(percentage * directionLength));

            if (HideCursorWhenUnfocused && !IsFocused)
            {
                return;
            }
            fillY = Y + Margin.Top + (int)(directionLength * (IsDirectionInverted ? 1.0f - percentage : percentage));
            // The cursor is centred horizontally at X plus half the inner width and sits
            // vertically at the fill's leading edge.
            RenderCursor(X + ((Width - (Margin.Left + Margin.Right)) / 2), fillY);
        }

        private bool ResolveMovement()
        {
            // inputDirection is the signed step direction; directionalState holds the cooldown
            // code for the pressed direction.
            var inputDirection = 0;
            int? directionalState = null;

            if (Orientation == Orientation.Horizontal)
            {
                // Left is tested before Right, and Up before Down, so holding both keys moves
                // toward the lower end. Down increases a vertical slider's value, matching a gauge
                // that grows downward from the top.
                if (GameAgent.Input.IsInputtingLeft)
                {
                    inputDirection = -1;
                    directionalState = -6;
                }
                else if (GameAgent.Input.IsInputtingRight)
                {
                    inputDirection = 1;
                    directionalState = -4;
                }
            }
            else
            {
                if (GameAgent.Input.IsInputtingUp)
                {
                    inputDirection = -1;
                    directionalState = -5;
                }
                else if (GameAgent.Input.IsInputtingDown)
                {
                    inputDirection = 1;
                    directionalState = -3;
                }
            }

            // Inversion flips the step, so the key that points toward the gauge's growing end
            // still increases the value. On an inverted horizontal slider, for example, Left
            // increases it.
            if (IsDirectionInverted)
            {
                inputDirection *= -1;
            }
            // Nothing moves without input; a value outside the range is clamped on the next press.
            if (inputDirection == 0)
                return false;

            // Arithmetic is done in floating point in both modes; a missing variable counts as 0.
            var currentValue = CurrentVariable?.AsFloatingPoint ?? 0;
            var change = Change.EvaluateFloatingPoint(Container?.Variables, GameAgent.GlobalData.Variables) * inputDirection;
            // A missing bound counts as 0. Example: current 10, step 5 toward the maximum and
            // bounds 0 to 12 give 15, which is clamped to 12.
            var finalValue = MathAgent.Clamp(currentValue + change, (MinimumValue?.EvaluateFloatingPoint(Container?.Variables, GameAgent.GlobalData.Variables)) ?? 0, (MaximumValue?.EvaluateFloatingPoint(Container?.Variables, GameAgent.GlobalData.Variables)) ?? 0);
            // Equal values mean a bound absorbed the whole step, as when pressing toward 12 while
            // already at 12. Then nothing is written, no cooldown is registered and false is
            // returned.
            if (finalValue != currentValue)
            {

                // Integer mode truncates with a cast: 7.9 is stored as 7 and -2.5 as -2.
                if (UseFloatingPoints)
                    CurrentVariable?.Set(finalValue);
                else
                    CurrentVariable?.Set((int)finalValue);
                // Each direction registers its own cooldown code. Without input the method has
                // already returned, so directionalState always has a value here.
                GameAgent.Input.RegisterInputCooldown((int)directionalState);
                return true;
            }
            return false;
        }
    }
}

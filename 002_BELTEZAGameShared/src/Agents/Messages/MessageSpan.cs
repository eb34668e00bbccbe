using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.UserInterfaces;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BELTEZA.Game.Shared.Agents.Messages
{
    /// <summary>
    /// One run of message text in one style on one line, typed out one character every
    /// <see cref="CharacterDelay"/>.
    /// </summary>
    /// <remarks>
    /// The control codes in <see cref="Controls"/> run when typing reaches their position:
    /// <see cref="IMessageSpan.Wait"/> (value in milliseconds) holds typing for that long,
    /// <see cref="IMessageSpan.Pause"/> holds it until <see cref="IsDisplayingAll"/> is set,
    /// <see cref="IMessageSpan.Continue"/> raises <see cref="IsContinuing"/>, and the text between
    /// <see cref="IMessageSpan.DisplayAll"/> and <see cref="IMessageSpan.DisplayAllCancel"/> appears at once.
    /// </remarks>
    public class MessageSpan : IMessageSpan
    {
        #region Fields

        private bool isInstant;
        private int nextControlPosition;
        private int visibleLength;
        private TimeSpan waitRemaining;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the time each character waits before it appears.
        /// </summary>
        public TimeSpan CharacterDelay { get; set; }

        /// <summary>
        /// Gets or sets the sound played as characters appear; each span owns its own.
        /// </summary>
        public SoundEffectResource CharacterSound { get; set; }

        /// <summary>
        /// Gets or sets the highest pitch of the character sound.
        /// </summary>
        public float? CharacterSoundPitchMaximum { get; set; }

        /// <summary>
        /// Gets or sets the lowest pitch of the character sound.
        /// </summary>
        public float? CharacterSoundPitchMinimum { get; set; }

        /// <summary>
        /// Gets or sets the control codes, keyed by the character position in <see cref="Text"/> they run at.
        /// </summary>
        public Dictionary<int, List<KeyValuePair<string, string>>> Controls { get; set; } = new();

        /// <summary>
        /// Gets or sets how many characters typing has reached.
        /// </summary>
        public float Counter { get; set; }

        /// <summary>
        /// Gets or sets the font the span draws with.
        /// </summary>
        public Font Font { get; set; }

        /// <summary>
        /// Gets or sets the font resource the span draws with.
        /// </summary>
        public FontResource FontResource { get; set; }

        /// <summary>
        /// Gets or sets the icon index.
        /// </summary>
        public int? Icon { get; set; }

        /// <summary>
        /// Gets or sets the icon dimension.
        /// </summary>
        public int IconDimension { get; set; }

        /// <summary>
        /// Gets whether every character is shown and every control code has run.
        /// </summary>
        public bool IsFinishedDisplaying => visibleLength >= (Text?.Length ?? 0)
            && nextControlPosition > (Text?.Length ?? 0)
            && !IsWaiting
            && !IsPaused;

        /// <summary>
        /// Gets whether typing has passed a <see cref="IMessageSpan.Continue"/> code.
        /// </summary>
        public bool IsContinuing { get; private set; }

        /// <summary>
        /// Gets or sets whether the rest of the span shows at once, skipping waits and pauses.
        /// </summary>
        public bool IsDisplayingAll { get; set; }

        /// <summary>
        /// Gets whether typing stopped at a <see cref="IMessageSpan.Pause"/> code.
        /// </summary>
        public bool IsPaused { get; private set; }

        /// <summary>
        /// Gets or sets whether the span is sealed.
        /// </summary>
        public bool IsSealed => false;

        /// <summary>
        /// Gets whether typing is held by a <see cref="IMessageSpan.Wait"/> code.
        /// </summary>
        public bool IsWaiting => waitRemaining > TimeSpan.Zero;

        /// <summary>
        /// Gets or sets the height of the line the span is on.
        /// </summary>
        public int LineHeight { get; set; }

        /// <summary>
        /// Gets or sets the zero-based line the span is on.
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Gets or sets the width of the span's text.
        /// </summary>
        public int LineWidth { get; set; }

        /// <summary>
        /// Gets or sets the top-left of the span.
        /// </summary>
        public Point2D Position { get; set; }

        /// <summary>
        /// Gets or sets the horizontal shake factor.
        /// </summary>
        public int ShakeFactorX { get; set; }

        /// <summary>
        /// Gets or sets the vertical shake factor.
        /// </summary>
        public int ShakeFactorY { get; set; }

        /// <summary>
        /// Gets or sets the text of the span.
        /// </summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the wave factor.
        /// </summary>
        public int WaveFactor { get; set; }

        /// <summary>
        /// Gets or sets the wave speed.
        /// </summary>
        public float WaveSpeed { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Copies the span with its own font, control lists and character sound.
        /// </summary>
        public IMessageSpan Clone()
        {
            var clone = (MessageSpan)MemberwiseClone();

            clone.Font = Font != null ? new Font(Font) : null;
            clone.Controls = Controls?.ToDictionary(i => i.Key, i => new List<KeyValuePair<string, string>>(i.Value));

            if (CharacterSound != null)
            {
                clone.CharacterSound = new SoundEffectResource { Pan = CharacterSound.Pan, Pitch = CharacterSound.Pitch, Volume = CharacterSound.Volume, Source = CharacterSound.Source };
            }

            return clone;
        }

        /// <summary>
        /// Draws the characters typed so far; an effect replaces the font colour with its colour mask and opacity.
        /// </summary>
        public void Render(IControlEffect effect = null)
        {
            var length = IsDisplayingAll ? Text.Length : visibleLength;

            if (length <= 0 || FontResource == null)
                return;

            var font = Font;

            if (effect != null)
            {
                font = new Font(Font) { Color = effect.ColorMask.Multiply(1, 1, 1, effect.Opacity) };
            }

            GameAgent.Graphics.DrawString(FontResource, Text.Substring(0, length), font, Position);
        }

        /// <summary>
        /// Types characters for the time passed, running each position's control codes before its character appears.
        /// </summary>
        public void Update(TimeSpan interval, TimeSpan total)
        {
            if (IsFinishedDisplaying)
                return;

            var startLength = visibleLength;

            if (IsDisplayingAll)
            {
                IsPaused = false;
                waitRemaining = TimeSpan.Zero;
            }
            else
            {
                if (IsPaused)
                    return;

                if (IsWaiting)
                {
                    waitRemaining -= interval;

                    if (IsWaiting)
                        return;
                }

                Counter += CharacterDelay > TimeSpan.Zero
                    ? (float)(interval.TotalMilliseconds / CharacterDelay.TotalMilliseconds)
                    : Text.Length;
            }

            while (true)
            {
                if (visibleLength >= nextControlPosition)
                {
                    nextControlPosition = visibleLength + 1;

                    if (Controls != null && Controls.TryGetValue(visibleLength, out var codes))
                    {
                        codes.ForEach(RunControl);
                    }

                    if (IsWaiting || IsPaused)
                    {
                        Counter = visibleLength;
                        break;
                    }
                }

                if (visibleLength >= Text.Length
                    || (!IsDisplayingAll && !isInstant && visibleLength + 1 > Counter))
                {
                    break;
                }

                visibleLength++;
            }

            if (CharacterSound != null
                && !IsDisplayingAll
                && Text.Substring(startLength, visibleLength - startLength).Any(i => !char.IsWhiteSpace(i)))
            {
                GameAgent.Audio.Play(CharacterSound);
            }
        }

        private void RunControl(KeyValuePair<string, string> code)
        {
            switch (code.Key)
            {
                case IMessageSpan.Continue:
                    IsContinuing = true;
                    break;
                case IMessageSpan.DisplayAll:
                    isInstant = true;
                    break;
                case IMessageSpan.DisplayAllCancel:
                    isInstant = false;
                    Counter = visibleLength;
                    break;
                case IMessageSpan.Pause:
                    IsPaused = !IsDisplayingAll;
                    break;
                case IMessageSpan.Wait:
                    if (!IsDisplayingAll && double.TryParse(code.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var milliseconds))
                    {
                        waitRemaining = TimeSpan.FromMilliseconds(milliseconds);
                    }
                    break;
            }
        }

        #endregion Methods
    }
}

/*
 * UI control that lays out text as message spans inside its X, Y, Width and Height, with optional
 * alignment, word wrap, and a per-character typing delay and sound. Layout-affecting properties
 * call VerifyOrCacheTextRendering, which decides whether the text is constant and rebuilds the
 * spans. Each Update pulls bound text from a template callback, rebuilds spans when placeholder
 * output changes, and reveals spans one after another. ActualArea reports the box the spans occupy
 * rather than the assigned bounds.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Controls
{
    public class TextControl : ContextualControl, ITextControl
    {
        #region Constructor

        public TextControl()
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// Recomputed by MeasureActualArea after each rebuild that produces spans, and reset to
        /// zero when there are none.
        /// </summary>
        private Rectangle2D actualArea = Rectangle2D.Zero;
        private TimeSpan characterDelay;
        private Font font;
        private Alignment? horizontalAnchor;
        private string text;
        private Alignment? verticalAnchor;
        private bool wordWrap;
        private Sound characterSound;

        #endregion

        #region Properties

        public override Rectangle2D ActualArea => actualArea;

        public TimeSpan CharacterDelay
        {
            get => characterDelay;
            set
            {
                if (UpdateProperty(ref characterDelay, value))
                {
                    // Existing spans are updated as well, so a new delay affects text already laid
                    // out without a rebuild.
                    MessageSpans.ForEach(i => i.CharacterDelay = CharacterDelay);
                }
            }
        }

        public Sound CharacterSound
        {
            get => characterSound;
            set
            {
                if (UpdateProperty(ref characterSound, value))
                {
                    // Each span's current sound resource is disposed before any new one is
                    // assigned, and each span then gets its own SoundEffectResource.
                    MessageSpans.ForEach(i =>
                    {
                        i.CharacterSound?.Dispose();
                    });

                    if (CharacterSound != null)
                    {
                        MessageSpans.ForEach(i =>
                            i.CharacterSound = new SoundEffectResource(CharacterSound)
                        );
                    }
                }
            }
        }

        public Font Font
        {
            get => font;
            set
            {
                if (UpdateProperty(ref font, value))
                {
                    VerifyOrCacheTextRendering();
                }
            }
        }

        public Alignment? HorizontalAlignment
        {
            get => horizontalAnchor;
            set
            {
                // The rebuild here is limited to constant text. OnPropertyChanged also rebuilds
                // whenever it receives this property's name.
                if (UpdateProperty(ref horizontalAnchor, value)
                    && IsTextConstant)
                {
                    VerifyOrCacheTextRendering();
                }
            }
        }

        public string Text
        {
            get => text;
            set
            {
                if (UpdateProperty(ref text, value))
                {
                    VerifyOrCacheTextRendering();
                }
            }
        }

        public Alignment? VerticalAlignment
        {
            get => verticalAnchor;
            set
            {
                if (UpdateProperty(ref verticalAnchor, value)
                    && IsTextConstant)
                {
                    VerifyOrCacheTextRendering();
                }
            }
        }

        public bool WordWrap
        {
            get => wordWrap;
            set
            {
                if (UpdateProperty(ref wordWrap, value))
                {
                    VerifyOrCacheTextRendering();
                }
            }
        }

        protected Point2D CachedPosition { get; private set; }
        /// <summary>
        /// True when Text has no placeholders and no template is bound. Update never re-parses
        /// constant text.
        /// </summary>
        protected bool IsTextConstant { get; private set; } = false;
        protected List<IMessageSpan> MessageSpans { get; private set; } = new();

        /// <summary>
        /// Time accumulated while the text is not constant, used to fast-forward newly rebuilt
        /// spans.
        /// </summary>
        private TimeSpan ElapsedTime { get; set; }
        /// <summary>
        /// Last parser output, compared on each Update so spans are rebuilt only when the resolved
        /// text changes.
        /// </summary>
        private string LastTextGenerated { get; set; }

        /// <summary>
        /// Set from Context in OnContextChanged. While it is set, Update reassigns Text from it on
        /// every frame.
        /// </summary>
        private Func<string> TemplateCallback { get; set; }

        #endregion

        #region Methods

        public override void Refresh()
        {
            VerifyOrCacheTextRendering();
        }

        public override void Render(IControlEffect effect = null)
        {
            if (!IsVisible)
                return;

            var isRendered = false;
            foreach (var messageSpan in MessageSpans)
            {
                // The first span is always drawn, even if it overflows. Later spans are drawn only
                // if their bottom edge is strictly above Y + Height. Example: with Y 0, Height 40
                // and 16-high lines at 0, 16 and 32, the first two draw and the third, ending at
                // 48, is cut.
                if (messageSpan.Position.Y + messageSpan.LineHeight < Y + Height || !isRendered)
                {
                    messageSpan.Render(effect);
                    isRendered = true;
                }
            }
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // The base update runs before the visibility check, so it happens even for hidden
            // controls.
            base.Update(interval, total);

            if (!IsVisible)
                return;

            //if we hae a template callback
            if (TemplateCallback != null)
            {
                //update the text
                Text = TemplateCallback();
            }

            var spanInterval = interval;
            if (!IsTextConstant)
            {
                ElapsedTime = ElapsedTime.Add(interval);
                // Parsed against the container only to detect changes. The spans are rebuilt from
                // the raw Text, not from generatedText.
                var generatedText = TextParser.Parse(Text, Container);
                if (generatedText != LastTextGenerated)
                {
                    RebuildMessageSpans(Text);
                    LastTextGenerated = generatedText;
                    // Spans rebuilt from scratch are driven with the total elapsed time once, to
                    // resume typing where it was; later frames give them the interval.
                    spanInterval = ElapsedTime;
                }
            }

            if (MessageSpans?.Count > 0)
            {
                // Every span up to and including the first one not finished displaying is updated,
                // and the loop stops at that span, so later spans have not started. If that span
                // is showing all its text, the next span is flagged to show all as well and begins
                // once this one finishes.
                for (var i = 0; i < MessageSpans.Count; i++)
                {
                    MessageSpans[i].Update(spanInterval, total);

                    if (MessageSpans[i].IsFinishedDisplaying)
                    {
                        continue;
                    }

                    if (MessageSpans[i].IsDisplayingAll
                        && i + 1 < MessageSpans.Count)
                    {
                        MessageSpans[i + 1].IsDisplayingAll = true;
                    }

                    if (!MessageSpans[i].IsFinishedDisplaying)
                    {
                        break;
                    }
                }
            }
        }

        protected override void OnContextChanged()
        {
            // A template binding takes precedence. With a Context the callback supplies the text
            // now and on each Update. In design mode a placeholder is shown, and otherwise the
            // text is cleared. Without a templated value, only the callback is dropped and Text
            // keeps its value.
            if (!string.IsNullOrEmpty(TemplatedValue))
            {
                if (Context != null)
                {
                    TemplateCallback = Context.GetTextCallback(TemplatedValue.Trim(), Container);
                    Text = TemplateCallback();
                }
                else if (IsInDesignMode)
                {
                    //fake placeholder
                    TemplateCallback = null;
                    Text = TemplatedValue.GetTextInDesignMode();
                }
                else
                {
                    TemplateCallback = null;
                    Text = string.Empty;
                }
            }
            else
            {
                TemplateCallback = null;
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Position, size and alignment all feed the layout region or the alignment markup, so
            // a change to any of them rebuilds the spans.
            if (propertyName == nameof(X)
                || propertyName == nameof(Y)
                || propertyName == nameof(Width)
                || propertyName == nameof(Height)
                || propertyName == nameof(HorizontalAlignment)
                || propertyName == nameof(VerticalAlignment))
            {
                VerifyOrCacheTextRendering();
            }
        }

        private void MeasureActualArea()
        {
            //measure the dimensions the actual message spans take up on the screen
            var minCornerX = int.MaxValue;
            var minCornerY = int.MaxValue;
            var maxCornerX = int.MinValue;
            var maxCornerY = int.MinValue;

            //measure the rectangle the line takes up on the screen
            for (var i = 0; i < MessageSpans.Count; i++)
            {
                var span = MessageSpans[i];

                minCornerX = Math.Min(minCornerX, span.Position.X);
                minCornerY = Math.Min(minCornerY, span.Position.Y);

                maxCornerX = Math.Max(maxCornerX, span.Position.X + span.LineWidth);
                maxCornerY = Math.Max(maxCornerY, span.Position.Y + span.LineHeight);
            }

            // Turns the far corners into width and height. Example: spans at (10,20) 100x16 and
            // (10,36) 80x16 give (10,20,100,32). This runs only when spans exist, so the sentinel
            // extremes are always replaced.
            maxCornerX -= minCornerX;
            maxCornerY -= minCornerY;

            //return that rectangle we measured
            actualArea = new Rectangle2D(minCornerX, minCornerY, maxCornerX, maxCornerY);
        }

        private void RebuildMessageSpans(string text)
        {
            // Middle and End alignment wrap the text in center or right markup before generation.
            // Start or any other value leaves the text unchanged.
            if (HorizontalAlignment.HasValue)
            {
                text = HorizontalAlignment.Value switch
                {
                    Alignment.Middle => $"<center>{text}</center>",
                    Alignment.End => $"<right>{text}</right>",
                    _ => text
                };
            }

            // The old spans' sound resources are disposed before the list is replaced.
            MessageSpans?.ForEach(i => i.CharacterSound?.Dispose());
            MessageSpans = GameAgent.SceneEngine.Current.MessageSpanBuilder.GenerateMessageSpans(
                localDataSource: Container,
                font: Font,
                region: new Rectangle2D(X, Y, Width, Height),
                wordWrap: WordWrap,
                characterSound: CharacterSound,
                characterDelay: CharacterDelay,
                text: text
            );

            if (MessageSpans?.Count > 0)
            {
                if (VerticalAlignment.HasValue)
                {
                    // Example: with Y 100, Height 60 and spans ending at 130, the text height is
                    // 30. Middle then shifts every span down by 15 and End by 30. Text taller than
                    // Height gives a negative offset, which moves the spans up.
                    var verticalOffset = 0;
                    var totalHeight = 0;

                    if (MessageSpans != null)
                    {
                        foreach (var ms in MessageSpans)
                        {
                            totalHeight = Math.Max(totalHeight, ms.LineHeight + ms.Position.Y);
                        }
                        totalHeight -= Y;
                    }

                    switch (VerticalAlignment.Value)
                    {
                        case Alignment.Middle:
                            verticalOffset = Height / 2 - totalHeight / 2;
                            break;
                        case Alignment.End:
                            verticalOffset = Height - totalHeight;
                            break;
                    }

                    foreach (var ms in MessageSpans)
                    {
                        ms.Position = new Point2D(ms.Position.X, ms.Position.Y + verticalOffset);
                    }
                }

                if (IsInDesignMode)
                {
                    //no typing effect
                    MessageSpans.ForEach(i => i.CharacterDelay = TimeSpan.Zero);
                }

                // Measured after the vertical shift, so ActualArea reflects the final positions.
                MeasureActualArea();
            }
            else
            {
                actualArea = Rectangle2D.Zero;
            }
        }

        private void VerifyOrCacheTextRendering()
        {
            // Nothing is rebuilt until Font is set. Text, alignment or size changes made before
            // that are only stored and take effect when Font arrives.
            if (Font != null)
            {
                IsTextConstant = !TextParser.HasPlaceholders(Text)
                    && string.IsNullOrEmpty(TemplatedValue);

                RebuildMessageSpans(Text);
                // A zero-interval Update follows each rebuild, so the new spans are updated once
                // right away. For non-constant text it also refreshes LastTextGenerated and, if
                // the parsed text differs, rebuilds again and fast-forwards by ElapsedTime.
                Update(TimeSpan.Zero, TimeSpan.Zero);
            }
        }

        #endregion
    }
}

/*
 * Runtime text annotation that turns its text into message spans through the current scene's
 * message span builder, measures them, and draws them centred above a position. The Font and Text
 * setters refetch the font resource or rebuild the spans. The MessageSpans setter stores the
 * block's size and each span's layout position, so Render can place the spans relative to any
 * point on every frame. Color changes are pushed into every span's font.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Annotations
{
    public class TextAnnotationInstance : AnnotationInstance
    {
        private Font font;
        private List<IMessageSpan> messageSpans;
        private string text;

        public TextAnnotationInstance(TextAnnotation annotation, object container) : base(annotation, container)
        {
            // Must be set before Font and Text, because UpdateMessageSpans leaves the spans null
            // while the builder is null.
            MessageSpanBuilder = GameAgent.SceneEngine.Current.MessageSpanBuilder;
            // The font's color overrides the base Color copied from the annotation. No spans exist
            // yet, so nothing is recolored here.
            Color = annotation.Font.Color;
            Font = annotation.Font;
            Text = annotation.Text;
            // The Font and Text setters have already built the spans, so this rebuild changes
            // nothing; the font resource is fetched here only if the Font setter did not.
            UpdateMessageSpans();
            if (FontResource == null)
                FontResource = Font.GetFontResource();
        }

        public override Color Color
        {
            get => base.Color;
            set
            {
                base.Color = value;

                if (messageSpans?.Count > 0)
                {
                    foreach (var ms in messageSpans)
                    {
                        ms.Font.Color = Color;
                    }
                }
            }
        }

        public Font Font
        {
            get => font;
            set
            {
                // Equal fonts return early, so the resource is not disposed and refetched.
                if (font == value) return;
                font = value;
                FontResource?.Dispose();
                FontResource = font?.GetFontResource();
                UpdateMessageSpans();
            }
        }

        public string Text
        {
            get => text;
            set
            {
                if (text == value) return;
                text = value;
                UpdateMessageSpans();
            }
        }

        protected IMessageSpanBuilder MessageSpanBuilder { get; }

        protected List<IMessageSpan> MessageSpans
        {
            get => messageSpans; 
            set
            {
                if (messageSpans == value)
                    return;

                messageSpans = value;

                if (messageSpans?.Count > 0)
                {
                    // Measuring happens once per new span list. The resulting Width and Height
                    // drive the centring in Render.
                    var bounds = MessageSpanBuilder.MeasureMessageSpans(messageSpans);
                    Height = bounds.Height;
                    Width = bounds.Width;

                    // The builder's positions are copied because Render overwrites each span's
                    // Position every frame. Without this copy, the offsets would pile up from
                    // frame to frame.
                    var positions = new List<Point2D>();
                    foreach (var s in messageSpans)
                    {
                        positions.Add(s.Position);
                    }

                    MessageSpanPositions = positions;
                }
                else
                {
                    Height = Width = 0;
                    MessageSpanPositions?.Clear();
                }
            }
        }
        protected int Height { get; set; }
        protected int Width { get; set; }
        private List<Point2D> MessageSpanPositions { get; set; }
        protected FontResource FontResource { get; private set; }

        public override void Dispose()
        {
            base.Dispose();
            FontResource?.Dispose();
        }

        public override void Render(Point2D position)
        {
            if (MessageSpans?.Count > 0)
            {
                for (var i = 0; i < MessageSpans.Count; i++)
                {
                    var span = MessageSpans[i];
                    // Example: a block 120 wide and 30 high rendered at (400,300) moves a span
                    // laid out at (0,0) to (340,270), before PixelOffset is added.
                    var centerOffset = -Width / 2;
                    var messageSpanPosition = MessageSpanPositions[i];
                    messageSpanPosition = position.Translate(centerOffset + messageSpanPosition.X, messageSpanPosition.Y - Height);
                    span.Position = messageSpanPosition.Translate(PixelOffset);

                    MessageSpans[i].Render(null);
                }
            }
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            if (MessageSpans?.Count > 0)
            {
                // Spans are updated before the base, so they keep updating even after the base's
                // early return for a finished instance.
                MessageSpans.ForEach(i => i.Update(interval, total));
            }

            base.Update(interval, total);
        }

        private void UpdateMessageSpans()
        {
            if (string.IsNullOrEmpty(Text)
                || FontResource == null
                || MessageSpanBuilder == null)
            {
                MessageSpans = null;
            }
            else
            {
                // The arguments are the container as data source (null when it is not an
                // ILocalDataSource), the font, the screen resolution as region, word wrap on, no
                // character sound, zero character delay, and the text.
                MessageSpans = MessageSpanBuilder.GenerateMessageSpans(Container as ILocalDataSource, Font, GameAgent.Graphics.Resolution, true, null, TimeSpan.Zero, Text);

                if (MessageSpans?.Count > 0)
                {
                    foreach (var ms in MessageSpans)
                    {
                        // Each span is set to show all its characters at once and takes the
                        // instance's current color.
                        ms.IsDisplayingAll = true;
                        ms.Font.Color = Color;
                    }
                }
            }
        }
    }
}

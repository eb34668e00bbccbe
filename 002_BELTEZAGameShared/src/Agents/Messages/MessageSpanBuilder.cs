/*
 * Turns marked-up message text into positioned spans, one per run of one style on one line, by
 * walking the text tag by tag. Text between tags passes through AddText, which splits lines and
 * wraps words, while AddTag either records a control code at the current character offset or
 * pushes or pops a style on a stack. EndSpan closes the text gathered so far into a span
 * positioned relative to its line, and EndLine gives every span on the line a common height and
 * its aligned absolute position. The state shared by these local functions is the current text,
 * its pending controls, the style stack and the pen position.
 */
using BELTEZA.Game.Shared.Agents.Parsers;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.UserInterfaces;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BELTEZA.Game.Shared.Agents.Messages
{
    /// <summary>
    /// Lays message text out into <see cref="MessageSpan"/>s: one span per run of one style on one line.
    /// </summary>
    /// <remarks>
    /// Markup is written as <c>&lt;Name&gt;</c>, <c>&lt;Name=value&gt;</c> and <c>&lt;/Name&gt;</c>, names in any case.
    /// The control codes of <see cref="IMessageSpan"/> are kept in the spans' <see cref="IMessageSpan.Controls"/>;
    /// a <see cref="Formatters"/> tag styles the text up to its closing tag; any other tag is plain text.
    /// Placeholders are expanded through <see cref="ITextParser"/> first.
    /// </remarks>
    public class MessageSpanBuilder : IMessageSpanBuilder
    {
        #region Fields

        private static readonly string[] ControlNames = [IMessageSpan.Continue, IMessageSpan.DisplayAll, IMessageSpan.Pause, IMessageSpan.Wait];
        /// <summary>
        /// Matches an optional slash, a name starting with a letter and an optional =value without
        /// angle brackets; the name group is checked against controls and formatters in AddTag.
        /// </summary>
        private static readonly Regex TagExpression = new(@"<(?<close>/)?(?<name>[A-Za-z]\w*)(?:=(?<value>[^<>]*))?>");
        /// <summary>
        /// Each match is either a run of whitespace or a non-space run together with its trailing
        /// whitespace, so words carry their following spaces.
        /// </summary>
        private static readonly Regex WordExpression = new(@"\s+|\S+\s*");

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the style tags: <c>center</c> and <c>right</c> align the lines they start, <c>color=r,g,b[,a]</c>
        /// (0 to 1 each) colours the text.
        /// </summary>
        public IDictionary<string, Action<IMessageSpan, string>> Formatters { get; } = new Dictionary<string, Action<IMessageSpan, string>>(StringComparer.OrdinalIgnoreCase)
        {
            ["center"] = (span, value) => span.Font.HorizontalAlignment = Alignment.Middle,
            ["right"] = (span, value) => span.Font.HorizontalAlignment = Alignment.End,
            ["color"] = (span, value) =>
            {
                // A part that does not parse counts as 1, so "0.2,x,0.4" gives green 1.
                var parts = (value ?? string.Empty).Split(',')
                    .Select(i => float.TryParse(i, NumberStyles.Float, CultureInfo.InvariantCulture, out var part) ? part : 1f)
                    .ToArray();

                // Fewer than three parts leaves the colour unchanged; a fourth part sets alpha,
                // otherwise alpha is 1.
                if (parts.Length >= 3)
                {
                    span.Font.Color = new Color(parts[0], parts[1], parts[2], parts.Length > 3 ? parts[3] : 1f);
                }
            }
        };

        /// <summary>
        /// Gets whether the builder is sealed.
        /// </summary>
        public bool IsSealed => false;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Splits the text into positioned spans inside the region; lines start at the region's top-left
        /// and, with word wrap, break before a word that would pass the region's right edge.
        /// </summary>
        public List<IMessageSpan> GenerateMessageSpans(ILocalDataSource localDataSource, Font font, Rectangle2D region, bool wordWrap, Sound characterSound, TimeSpan characterDelay, string text)
        {
            var spans = new List<IMessageSpan>();

            if (font == null || string.IsNullOrEmpty(text))
                return spans;

            text = GameAgent.Composer.GetSingleton<ITextParser>().Parse(text, localDataSource);

            // Alignment comes from the center/right tags only; the control turns its own alignment into them.
            var baseStyle = new MessageSpan { Font = new Font(font) { HorizontalAlignment = Alignment.Start }, CharacterDelay = characterDelay };
            baseStyle.FontResource = baseStyle.Font.GetFontResource();

            // Style stack; the base entry has a null name, so a closing tag can never remove it.
            var styles = new List<(string Name, IMessageSpan Style)> { (null, baseStyle) };
            var line = new List<IMessageSpan>();
            var current = new StringBuilder();
            var controls = new Dictionary<int, List<KeyValuePair<string, string>>>();
            var isDisplayAllOpen = false;
            var lineNumber = 0;
            var x = 0;
            var y = 0;

            IMessageSpan Style() => styles[^1].Style;

            // An empty value is measured as a single space, so an empty line still gets a height
            // from the current font.
            Rectangle2D Measure(string value) => GameAgent.Graphics.MeasureString(value.Length > 0 ? value : " ", Style().FontResource);

            // A display-all region that runs on from the last span opens again at the start of the next one.
            void StartSpan()
            {
                // A span's isInstant flag does not carry over, so a span started inside an open
                // display-all region is seeded with a DisplayAll code at offset 0.
                if (current.Length == 0 && controls.Count == 0 && isDisplayAllOpen)
                {
                    controls[0] = [new(IMessageSpan.DisplayAll, null)];
                }
            }

            void AddControl(string name, string value)
            {
                StartSpan();

                // Controls are keyed by the span's current text length, so they run just before
                // the next appended character; codes at the same offset keep their tag order.
                if (!controls.TryGetValue(current.Length, out var list))
                {
                    controls[current.Length] = list = [];
                }

                list.Add(new(name, value));
            }

            void EndSpan()
            {
                if (current.Length == 0 && controls.Count == 0)
                    return;

                // Cloning the top style gives the span its own font copy.
                var span = Style().Clone();
                var size = Measure(current.ToString());

                span.Text = current.ToString();
                // The span takes over this dictionary, so a fresh one is created below instead of
                // clearing it.
                span.Controls = controls;
                span.CharacterSound = characterSound != null ? new SoundEffectResource(characterSound) : null;
                span.LineNumber = lineNumber;
                // A span holding only control codes has zero width and does not move the pen.
                span.LineWidth = current.Length > 0 ? size.Width : 0;
                span.LineHeight = size.Height;
                // X is relative to the line start and Y is left at zero; EndLine turns both into
                // region coordinates.
                span.Position = new Point2D(x, 0);

                x += span.LineWidth;
                line.Add(span);
                current.Clear();
                controls = [];
            }

            void EndLine()
            {
                EndSpan();

                var height = line.Count > 0 ? line.Max(i => i.LineHeight) : Measure(string.Empty).Height;
                // Alignment comes from the line's first span; with a region width of 200 and a
                // line width of 120, middle gives offset 40 and end gives offset 80.
                var offset = line.Count == 0 ? 0 : line[0].Font.HorizontalAlignment switch
                {
                    Alignment.Middle => (region.Width - x) / 2,
                    Alignment.End => region.Width - x,
                    _ => 0
                };

                foreach (var span in line)
                {
                    span.LineHeight = height;
                    span.Position = new Point2D(region.X + offset + span.Position.X, region.Y + y);
                }

                spans.AddRange(line);
                line.Clear();
                lineNumber++;
                x = 0;
                y += height;
            }

            void AddText(string value)
            {
                var parts = value.Replace("\r", string.Empty).Split('\n');

                for (var i = 0; i < parts.Length; i++)
                {
                    if (i > 0)
                        EndLine();

                    foreach (Match word in WordExpression.Matches(parts[i]))
                    {
                        // Wrapping happens only after something is already on the line, never on a
                        // whitespace run, and measures the word without its trailing spaces, so
                        // trailing blanks do not force a break.
                        if (wordWrap
                            && (x > 0 || current.Length > 0)
                            && !string.IsNullOrWhiteSpace(word.Value)
                            && x + Measure(current + word.Value.TrimEnd()).Width > region.Width)
                        {
                            EndLine();
                        }

                        StartSpan();
                        current.Append(word.Value);
                    }
                }
            }

            bool AddTag(Match tag)
            {
                var name = tag.Groups["name"].Value;
                var value = tag.Groups["value"].Success ? tag.Groups["value"].Value : null;
                var isClosing = tag.Groups["close"].Success;
                var control = ControlNames.FirstOrDefault(i => string.Equals(i, name, StringComparison.OrdinalIgnoreCase));

                if (control == IMessageSpan.DisplayAll)
                {
                    // An opening tag starts instant display and a closing tag cancels it, and the
                    // open state is tracked so later spans can reopen it.
                    AddControl(isClosing ? IMessageSpan.DisplayAllCancel : IMessageSpan.DisplayAll, null);
                    isDisplayAllOpen = !isClosing;
                    return true;
                }

                // Closing tags of the other control names are not controls; unless they name a
                // formatter, they fall through and are printed as text.
                if (control != null && !isClosing)
                {
                    AddControl(control, value);
                    return true;
                }

                if (Formatters.TryGetValue(name, out var formatter))
                {
                    // The span is closed first so the text before the tag keeps the old style.
                    EndSpan();

                    if (isClosing)
                    {
                        var index = styles.FindLastIndex(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));

                        // A closing tag pops its latest matching style and every style pushed
                        // after it; an unmatched closing tag, whose index is -1, changes nothing.
                        if (index > 0)
                            styles.RemoveRange(index, styles.Count - index);
                    }
                    else
                    {
                        var style = Style().Clone();

                        formatter(style, value);
                        // The font resource is refreshed because the formatter may have changed
                        // the font.
                        style.FontResource = style.Font.GetFontResource();
                        styles.Add((name, style));
                    }

                    return true;
                }

                return false;
            }

            var position = 0;

            foreach (Match tag in TagExpression.Matches(text))
            {
                AddText(text.Substring(position, tag.Index - position));
                position = tag.Index + tag.Length;

                if (!AddTag(tag))
                    AddText(tag.Value);
            }

            AddText(text.Substring(position));
            // The final EndLine flushes the last span and line.
            EndLine();

            return spans;
        }

        /// <summary>
        /// Measures the box around the spans: its top-left is the top-left-most span position.
        /// </summary>
        public Rectangle2D MeasureMessageSpans(List<IMessageSpan> messageSpans)
        {
            // At least one span is required, because Min on an empty list throws; spans at (10,20)
            // and (10,36), widths 50 and 30, both 16 high, give the box (10,20,50,32).
            var left = messageSpans.Min(i => i.Position.X);
            var top = messageSpans.Min(i => i.Position.Y);

            return new Rectangle2D(left, top, messageSpans.Max(i => i.Position.X + i.LineWidth) - left, messageSpans.Max(i => i.Position.Y + i.LineHeight) - top);
        }

        #endregion Methods
    }
}

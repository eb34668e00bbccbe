/*
 * Options for how much text is retained: cleared, a line or a paragraph; Clear is value 0.
 */
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    public enum TextPaginationStrategy
    {
        [Description("Clear Text")]
        Clear,

        [Description("Retain Line")]
        Line,

        [Description("Retain Paragraph")]
        Paragraph
    }
}

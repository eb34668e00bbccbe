/*
 * Comparison operators, each labelled by DescriptionAttribute with its symbol or a phrase; the
 * last two compare by containment rather than by order.
 */
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public enum Operand
    {
        [Description("=")]
        Equals,

        [Description("!=")]
        DoesNotEqual,

        [Description("<")]
        LessThan,

        [Description("<=")]
        LessThanEqual,

        [Description(">")]
        GreaterThan,

        [Description(">=")]
        GreaterThanEqual,

        [Description("Contains")]
        Contains,

        [Description("Does Not Contain")]
        DoesNotContain
    }
}

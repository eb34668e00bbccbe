/*
 * Arithmetic operations that assign or combine a value, each labelled with its symbol; Set is
 * value 0.
 */
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public enum Operation
    {
        [Description("=")]
        Set,

        [Description("+")]
        Add,

        [Description("-")]
        Subtract,

        [Description("*")]
        Multiply,

        [Description("÷")]
        Divide,

        [Description("%")]
        Modulus
    }
}

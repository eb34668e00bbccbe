/*
 * Lists the strategies for choosing a tile location, each carrying a Description label for
 * display.
 */
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map
{
    public enum TileLocationStrategy
    {
        [Description("Down")]
        Down,
        [Description("Up")]
        Up,
        [Description("Closest")]
        Closest
    }
}

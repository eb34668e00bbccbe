namespace BELTEZA.Game.RPGCore.Models
{
    /// <summary>
    /// An equipment item the smithy can forge, as offered to and chosen by the player.
    /// </summary>
    public class ForgeableItemSelection
    {
    }
}

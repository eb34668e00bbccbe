namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// An entry of the game database's sprite layer set.
    /// </summary>
    public class SpriteLayer
    {
    }
}

namespace BELTEZA.Game.RPGCore.Models.Decorations
{
    /// <summary>
    /// One selectable appearance part that the character maker adds to or takes from a hero's
    /// appearance.
    /// </summary>
    public class CharacterMakerSelection
    {
    }
}

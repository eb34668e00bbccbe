namespace BELTEZA.Game.RPGCore.Models.Decorations
{
    /// <summary>
    /// A hero's appearance as built by the character maker.
    /// </summary>
    public class HeroAppearance
    {
    }
}

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    /// <summary>
    /// The battle an encounter leads to, held by the encounter manager until it starts.
    /// </summary>
    public class Battle
    {
    }
}

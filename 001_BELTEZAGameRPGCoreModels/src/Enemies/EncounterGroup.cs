namespace BELTEZA.Game.RPGCore.Models.Enemies
{
    /// <summary>
    /// The group of enemies an encounter is drawn from, held by the encounter manager.
    /// </summary>
    public class EncounterGroup
    {
    }
}

namespace BELTEZA.Game.RPGCore.Models.Upgrades
{
    /// <summary>
    /// The upgrade the smithy is carrying out on a piece of equipment, with the costs it realizes.
    /// </summary>
    public class UpgradeRealization
    {
    }
}

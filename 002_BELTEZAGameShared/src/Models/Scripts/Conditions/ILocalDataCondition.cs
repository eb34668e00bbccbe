namespace BELTEZA.Game.Shared.Models.Scripts.Conditions
{
    /// <summary>
    /// Marks a condition that reads the local data of the object it is evaluated against.
    /// </summary>
    public interface ILocalDataCondition
    {
    }
}

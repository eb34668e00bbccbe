namespace BELTEZA.Game.Shared.Models.Scripts.Commands
{
    /// <summary>
    /// Marks a command as one that works on user interfaces.
    /// </summary>
    public interface IUserInterfaceCommand
    {
    }
}

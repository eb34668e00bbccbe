namespace BELTEZA.Game.Shared.Models.Scripts.Commands
{
    /// <summary>
    /// Marks a command as a system command, which may also be run from JSON text.
    /// </summary>
    public interface ISystemCommand
    {
    }
}

namespace BELTEZA.Game.Shared.Models.Agents
{
    /// <summary>
    /// Marks a class that names a core's game commands: the numbered commands that virtual key
    /// mappings and the input agent pass to the game.
    /// </summary>
    public interface IGameCommandAgent
    {
    }
}

namespace BELTEZA.Game.Shared.Agents.Storage
{
    /// <summary>
    /// Marks a reference to stored data, such as the one a database is loaded through.
    /// </summary>
    public interface IDataReference
    {
    }
}

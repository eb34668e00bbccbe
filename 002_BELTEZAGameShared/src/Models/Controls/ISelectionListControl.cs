namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Provides an instance of <see cref="IBaseListControl"/> that lays its items out in a plain
    /// vertical or horizontal list.
    /// </summary>
    public interface ISelectionListControl : IBaseListControl
    {
    }
}

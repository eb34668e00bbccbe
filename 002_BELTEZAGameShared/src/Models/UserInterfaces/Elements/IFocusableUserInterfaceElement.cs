namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    /// <summary>
    /// Marks an element whose generated control can take input focus.
    /// </summary>
    public interface IFocusableUserInterfaceElement
    {
    }
}

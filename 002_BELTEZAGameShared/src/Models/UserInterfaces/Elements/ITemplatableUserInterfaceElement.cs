namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    /// <summary>
    /// Marks an element that can be used inside a templated list item, where its values are bound
    /// to the item's data.
    /// </summary>
    public interface ITemplatableUserInterfaceElement
    {
    }
}

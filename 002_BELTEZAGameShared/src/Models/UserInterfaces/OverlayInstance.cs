namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// An overlay: an interface shown over the scene with no behaviour beyond the base one.
    /// </summary>
    public class OverlayInstance : UserInterfaceInstance, IOverlayInstance
    {
    }
}

/*
 * Names three input sources, keyboard, mouse and touch, numbered 0 to 2.
 */
namespace BELTEZA.Game.Shared.Models.Natives
{
    public enum InputSourceType
    {
        Keyboard,
        Mouse,
        Touch
    }
}

/*
 * Holds the display names and sort orders used by the interface types. MessageBoxType and
 * OverlayType read their values from here.
 */
namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    public class UserInterfaceTypeConstants
    {
        public const string Dialogue = "Dialogue";
        public const string Menu = "Menu";
        public const string MessageBox = "Message Box";
        public const string Overlay = "Overlay";
        /// <summary>
        /// Sort orders run 0 to 3: overlay, message box, dialogue, then menu.
        /// </summary>
        public const int DialogueSortOrder = 2;
        public const int MenuSortOrder = 3;
        public const int MessageBoxSortOrder = 1;
        public const int OverlaySortOrder = 0;
    }
}

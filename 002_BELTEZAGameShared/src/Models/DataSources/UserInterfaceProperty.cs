/*
 * Lists the user interface values a data source can select, each with a DescriptionAttribute
 * label, numbered 0 to 3 in declaration order.
 */
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    public enum UserInterfaceProperty
    {
        [Description("Active User Interface - Unique ID")]
        ActiveUserInterfaceUniqueID,

        [Description("User Interface - Unique ID")]
        UserInterfaceUniqueID,

        [Description("User Interface - Count")]
        UserInterfaceCount,

        [Description("Active User Interface Element - Unique ID")]
        ActiveUserInterfaceElementUniqudID
    }
}

/*
 * Lists data-management values; only SaveStateSummaryUniqueID carries a display description.
 */
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    public enum DataManagementProperty
    {
        Count,
        [Description("Save State Summary Unique ID")]
        SaveStateSummaryUniqueID,
    }
}

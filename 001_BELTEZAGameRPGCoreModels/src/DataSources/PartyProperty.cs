using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Party
    /// </summary>
    public enum PartyProperty
    {
        /// <summary>
        /// The active member count
        /// </summary>
        [Description("Active Members - Count")]
        ActiveMemberCount,
        /// <summary>
        /// The map index
        /// </summary>
        [Description("Map ID")]
        MapID,
        /// <summary>
        /// The map position x
        /// </summary>
        [Description("Map X")]
        MapPositionX,
        /// <summary>
        /// The map position y
        /// </summary>
        [Description("Map Y")]
        MapPositionY,
        /// <summary>
        /// The map position z
        /// </summary>
        [Description("Map Z")]
        MapPositionZ,
        /// <summary>
        /// The active member unique ID by index [0, ACTIVEMEMBERCOUNT)
        /// </summary>
        [Description("Active Member - Unique ID")]
        ActiveMemberUniqueID,
        /// <summary>
        /// The total Play Time - Hours
        /// </summary>
        [Description("Play Time - Hours")]
        PlayTimeHour,
        /// <summary>
        /// The total Play Time - Minutes
        /// </summary>
        [Description("Play Time - Minutes")]
        PlayTimeMinute,
        /// <summary>
        /// The total Play Time - Seconds
        /// </summary>
        [Description("Play Time - Seconds")]
        PlayTimeSecond,
        /// <summary>
        /// The inactive member count
        /// </summary>
        [Description("Inactive Member - Count")]
        InactiveMemberCount,
        /// <summary>
        /// The inactive member unique ID by index [0, INACTIVEMEMBERCOUNT)
        /// </summary>
        [Description("Inactive Member - Unique ID")]
        InactiveMemberUniqueID,
        /// <summary>
        /// The member count
        /// </summary>
        [Description("All Members - Count")]
        MemberCount,
        /// <summary>
        /// The member unique ID by index [0, MEMBERCOUNT)
        /// </summary>
        [Description("All Members - Unique ID")]
        MemberUniqueID,
        /// <summary>
        /// Map Width (x)
        /// </summary>
        [Description("Map Width (X)")]
        MapWidth,
        /// <summary>
        /// Map Height (y)
        /// </summary>
        [Description("Map Height (Y)")]
        MapHeight,
        /// <summary>
        /// Map Depth (z)
        /// </summary>
        [Description("Map Depth (Z)")]
        MapDepth,
    }
}

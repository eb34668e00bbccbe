using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Game-wide values scripts can read. The SystemDate and SystemTime members each return a
    /// single part as a number, for example 14 for the hour at 2 PM. The elapsed intervals are in
    /// seconds, so at 60 FPS LastElapsedIntervalLogic is about 0.0167.
    /// </summary>
    public enum GameProperty
    {
        /// <summary>
        /// Gets the game FPS.
        /// </summary>
        FPS,

        /// <summary>
        /// Gets the path of where game assets are stored.
        /// </summary>
        Path,

        /// <summary>
        /// Gets the system year as a number.
        /// </summary>
        [Description("System Date - Year")]
        SystemDateYear,

        /// <summary>
        /// Gets the system month as a number.
        /// </summary>
        [Description("System Date - Month")]
        SystemDateMonth,

        /// <summary>
        /// Gets the system day as a number.
        /// </summary>
        [Description("System Date - Day")]
        SystemDateDay,

        /// <summary>
        /// Gets the system hour on a 24 hour clock as a number.
        /// </summary>
        [Description("System Time - Hour")]
        SystemTimeHour,

        /// <summary>
        /// Gets the system minute as a number.
        /// </summary>
        [Description("System Time - Minute")]
        SystemTimeMinute,

        /// <summary>
        /// Gets the system second as a number.
        /// </summary>
        [Description("System Time - Second")]
        SystemTimeSecond,

        /// <summary>
        /// <para>Gets game run-time elapsed time since last update in seconds.</para>
        /// </summary>
        [Description("Last Logic Update Interval - Seconds")]
        LastElapsedIntervalLogic,
        
        /// <summary>
        /// <para>Gets game run-time elapsed time since last render in seconds.</para>
        /// </summary>
        [Description("Last Render Update Interval - Seconds")]
        LastElapsedIntervalRender,

        /// <summary>
        /// <para>Gets game run-time total elapsed time.</para>
        /// </summary>
        [Description("Game Time - Total Running - Seconds")]
        ElapsedTotal,

        /// <summary>
        /// <para>Gets master volume for music.</para>
        /// </summary>
        [Description("Master Volume - Music")]
        MasterMusicVolume,
        
        /// <summary>
        /// <para>Gets master volume for sound effects.</para>
        /// </summary>
        [Description("Master Volume - Sound Effect")]
        MasterSoundEffectVolume,
    }
}
